using System;
using System.Configuration;
using System.Data;
using System.Web;

namespace LoginCheck
{
    /// <summary>
    /// The login check of the services: a login row in the session database (ccssession, table userlogin),
    /// written by the login outside this program, is valid while its last activity is within cLoginTimeout minutes.
    /// </summary>
    public class LoginInfoCheck
    {
        AccessDataSource.AccessDataSource_Win webSession = new AccessDataSource.AccessDataSource_Win(CCS2012.Pubvar.cServerIp.Trim(), "ccssession", CCS2012.Pubvar.cDbfId.Trim(), CCS2012.Pubvar.cDbfPass.Trim(), AccessDataSource.AccessDataSource_Win.conntype.SqlClient);

        /// <summary>True when the login is unknown or expired; otherwise refreshes its time and answers false.</summary>
        public bool checkUserLoginTime(string loginId)
        {
            int timeout = int.Parse(ConfigurationManager.AppSettings["cLoginTimeout"] ?? "30");
            DataSet ds = new DataSet();
            webSession.addPara("@loginid", loginId ?? "", SqlDbType.VarChar, 100);
            if (!webSession.GetDataSet("select lasttime from userlogin where loginid = @loginid", "login", ref ds) || ds.Tables["login"].Rows.Count == 0)
                return true;
            if (Convert.ToDateTime(ds.Tables["login"].Rows[0]["lasttime"]).AddMinutes(timeout) < DateTime.Now)
                return true;
            webSession.addPara("@now", DateTime.Now, SqlDbType.DateTime, 8);
            webSession.addPara("@loginid", loginId, SqlDbType.VarChar, 100);
            return !webSession.ExecuteSQL("update userlogin set lasttime = @now where loginid = @loginid");
        }

        public void set_userSession(string key, string value)
        {
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
                HttpContext.Current.Session[key] = value;
        }
    }
}
