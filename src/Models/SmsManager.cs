using System;

namespace ConvertDataTableAndList.SmsManager
{
    [Serializable]
    public class activityGift
    {
        public string endTime { get; set; }
        public string multiple { get; set; }
        public string startTime { get; set; }
    }

    [Serializable]
    public class DownClerk
    {
        public string addr { get; set; }
        public int age { get; set; }
        public string bankaccount { get; set; }
        public string bankdeposit { get; set; }
        public string bankholder { get; set; }
        public string birthday { get; set; }
        public string clerk_id { get; set; }
        public string clerk_name { get; set; }
        public string company_id { get; set; }
        public string mobile { get; set; }
        public string onecompany_id { get; set; }
        public string sex { get; set; }
        public string shopname { get; set; }
        public string soncompany_id { get; set; }
    }

    [Serializable]
    public class DownModelm
    {
    }

    [Serializable]
    public class DownOneCompRecharge
    {
    }

    [Serializable]
    public class DownProductList
    {
    }

    [Serializable]
    public class DownProductyear
    {
    }

    [Serializable]
    public class DownTwoCompPointSet
    {
    }

    [Serializable]
    public class StepInfo
    {
        public int DownNum { get; set; }
        public int RecId { get; set; }
        public string StepKind { get; set; }
        public decimal StepRade { get; set; }
        public int UpNum { get; set; }
    }

    [Serializable]
    public class TimePointSet
    {
        public string endTime { get; set; }
        public string priority { get; set; }
        public string startTime { get; set; }
    }
}
