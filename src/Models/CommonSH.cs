/*
 * Declares one serializable class of eight string slots and three int slots, all named by number;
 * strings start null, ints start at 0, and nothing checks or links them.
 */
using System;

namespace ConvertDataTableAndList.CommonSH
{
    [Serializable]
    public class CommonData
    {
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Field4 { get; set; }
        public string Field5 { get; set; }
        public string Field6 { get; set; }
        public string Field7 { get; set; }
        public string Field8 { get; set; }
        public int Int_field1 { get; set; }
        public int Int_field2 { get; set; }
        public int Int_field3 { get; set; }
    }
}
