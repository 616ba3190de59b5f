using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text.RegularExpressions;

namespace CCS2012
{
    /// <summary>The database settings, read from Web.config's appSettings.</summary>
    public class Pubvar
    {
        public static string cServerIp = ConfigurationManager.AppSettings["cServerIp"] ?? "";
        public static string cDbfName = ConfigurationManager.AppSettings["cDbfName"] ?? "";
        public static string cDbfId = ConfigurationManager.AppSettings["cDbfId"] ?? "";
        public static string cDbfPass = ConfigurationManager.AppSettings["cDbfPass"] ?? "";
    }

    /// <summary>One condition of a query: field, operator and value.</summary>
    [Serializable]
    public class SeekConditionParament
    {
        public string Fieldname { get; set; }
        public string Mark { get; set; }
        public string Value { get; set; }

        /// <summary>Refuses a field that is no column name, an operator that is no comparison, and an in-list that is not literals only.</summary>
        public void checkSqlText()
        {
            if (!Regex.IsMatch(Fieldname ?? "", @"^[\w.\[\]]+$")
                || !Regex.IsMatch(Mark ?? "", @"^(=|<>|!=|>|<|>=|<=|(not\s+)?like|in)$", RegexOptions.IgnoreCase)
                || (Mark.ToLower().Equals("in") && !Regex.IsMatch(Value, @"^\s*('([^']|'')*'|-?\d+(\.\d+)?)(\s*,\s*('([^']|'')*'|-?\d+(\.\d+)?))*\s*$")))
            {
                throw new Exception("查询条件无效！");
            }
        }
    }

    /// <summary>The conditions a client sends with a query.</summary>
    [Serializable]
    public class SeekCondition
    {
        public List<SeekConditionParament> Condlist { get; set; } = new List<SeekConditionParament>();
        public string[] constant { get; set; } = new string[] { "" };
        public string Groupfield { get; set; } = "";

        /// <summary>The where clause of the conditions; a value 全部 or empty is no condition.</summary>
        public string getWhereStr()
        {
            string Where = "";
            foreach (SeekConditionParament sd in Condlist)
            {
                if (!sd.Value.Equals("全部") && !string.IsNullOrEmpty(sd.Value))
                {
                    sd.checkSqlText();
                    bool isIn = sd.Mark.ToLower().Equals("in");
                    Where = Where + (string.IsNullOrEmpty(Where) ? "" : " and ") + sd.Fieldname + " " + sd.Mark + " " + (isIn ? "(" + sd.Value + ")" : "'" + sd.Value.Replace("'", "''") + "'");
                }
            }
            return Where;
        }
    }
}
