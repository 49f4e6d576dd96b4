using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using FT;
using Npgsql;

namespace FT.GenericBL
{
    #region Settings and messages

    public static class GenericConfigManager
    {
        public static bool EXCEPTION_STACKTRACE_STATUS
        {
            get { return Convert.ToBoolean(ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]); }
        }
    }

    public static class MsgManager
    {
        /// <summary>
        /// The text of a message code, from the setting "MSG_" + code.
        /// </summary>
        public static string GetMsgCodeValue(string strMsgCode)
        {
            return Convert.ToString(ConfigurationManager.AppSettings["MSG_" + strMsgCode]);
        }
    }

    #endregion

    #region Error log

    public static class ErrorLog
    {
        private static readonly object objLogLock = new object();

        /// <summary>
        /// Appends the error to the file that the setting ErrorLogFile names, under the site's folder.
        /// </summary>
        public static void WriteLog(string strSource, string strMethod, bool bIncludeStackTrace, Exception ex)
        {
            string strPath = Path.Combine(HttpRuntime.AppDomainAppPath, ConfigurationManager.AppSettings["ErrorLogFile"]);
            string strEntry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strSource + " " + strMethod + ": " +
                ex.GetType().Name + ": " + ex.Message + Environment.NewLine;
            if (bIncludeStackTrace)
            {
                strEntry += ex.StackTrace + Environment.NewLine;
            }
            lock (objLogLock)
            {
                File.AppendAllText(strPath, strEntry);
            }
        }
    }

    #endregion

    #region Device and style

    public static class Utility
    {
        private static string GetUserAgent()
        {
            return Convert.ToString(HttpContext.Current.Request.UserAgent).ToLower();
        }

        public static bool IsTabletDevice()
        {
            string strUserAgent = GetUserAgent();
            return strUserAgent.Contains("ipad") || strUserAgent.Contains("tablet") ||
                (strUserAgent.Contains("android") && !strUserAgent.Contains("mobile"));
        }

        public static bool IsMobileDevice()
        {
            string strUserAgent = GetUserAgent();
            return !IsTabletDevice() && (strUserAgent.Contains("mobile") || strUserAgent.Contains("iphone"));
        }

        /// <summary>
        /// The link to the named style sheet of the css folder.
        /// </summary>
        public static string IncludeCSS(string strName)
        {
            return "<link rel=\"stylesheet\" type=\"text/css\" href=\"" + VirtualPathUtility.ToAbsolute("~/css/") + strName + ".css\" />";
        }
    }

    #endregion
}

namespace GenericBL
{
    #region Session utility

    /// <summary>
    /// Data of one session, through the staff user that the sign-in recorded for it.
    /// </summary>
    public class Utility
    {
        private string strSessionID;

        public Utility(string strSessionID)
        {
            this.strSessionID = strSessionID;
        }

        /// <summary>
        /// Trader id to trader name of the traders assigned to the session's staff user.
        /// </summary>
        public Hashtable GetDefaultHashTable()
        {
            Hashtable htbTraderAssignment = new Hashtable();
            DataSet dsTraders = DBHelper.FillDataSet(new DataSet(), DBHelper.ConString,
                "SELECT t.sTraderId, t.sTraderName FROM trader_assignment t JOIN user_session s ON s.nStaffUserId = t.nStaffUserId " +
                "WHERE s.sSessionId = @session",
                new NpgsqlParameter("session", strSessionID));
            foreach (DataRow drTrader in dsTraders.Tables[0].Rows)
            {
                htbTraderAssignment[drTrader["sTraderId"].ToString()] = drTrader["sTraderName"].ToString();
            }
            return htbTraderAssignment;
        }
    }

    #endregion
}
