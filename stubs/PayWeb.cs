// STAND-IN for the payment provider's top-up service (billing, not to be had here). costPayState answers
// unpaid ("0": neither "1", paid, nor "9", failed), unless a test has written another answer into the file
// costPayState.txt in the stand-in's data folder (CCS_DATA_DIR).
using System;
using System.IO;

namespace PayWeb.costPayService
{
    public class velranexCostPayService
    {
        public string costPayState(string merchant, string payOrderNo, string kind)
        {
            string dataDir = Environment.GetEnvironmentVariable("CCS_DATA_DIR");
            string file = dataDir == null ? null : Path.Combine(dataDir, "costPayState.txt");
            return file != null && File.Exists(file) ? File.ReadAllText(file).Trim() : "0";
        }
    }
}
