using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Web;
using Npgsql;

namespace FT
{
    #region Base page

    /// <summary>
    /// Base class of the application's pages: the folders the pages' script and image tags point at.
    /// </summary>
    public class BasePage : System.Web.UI.Page
    {
        public static readonly string JSFolder = VirtualPathUtility.ToAbsolute("~/js/");
        public static readonly string IMAGESFolder = VirtualPathUtility.ToAbsolute("~/images/");
    }

    #endregion

    #region Signed-in user

    /// <summary>
    /// The user signed in to this session, as the sign-in page stored it.
    /// </summary>
    public static class SessionManager
    {
        private const string SESSION_KEY_USER = "LoggedinUser";

        public static User GetLoggedinUser
        {
            get { return HttpContext.Current.Session[SESSION_KEY_USER] as User; }
            set { HttpContext.Current.Session[SESSION_KEY_USER] = value; }
        }
    }

    public class User
    {
        public UserInfo UserInfo = new UserInfo();
        /// <summary>
        /// Exchange name to the comma-separated instruments the user may trade.
        /// </summary>
        public Dictionary<string, string> ExchangesAllowed = new Dictionary<string, string>();
        /// <summary>
        /// The part of ExchangesAllowed whose exchanges the user may log in to for order entry.
        /// </summary>
        public Dictionary<string, string> LoginAllowed = new Dictionary<string, string>();
    }

    public class UserInfo
    {
        public string OMConString
        {
            get { return DBHelper.ConString; }
        }
    }

    #endregion

    #region Data access

    public static class DBHelper
    {
        public static string ConString
        {
            get { return ConfigurationManager.ConnectionStrings["OMConString"].ConnectionString; }
        }

        /// <summary>
        /// Runs the SQL with its parameters and fills one table of dsResult per result set.
        /// </summary>
        public static DataSet FillDataSet(DataSet dsResult, string strConString, string strSql, params NpgsqlParameter[] arrParams)
        {
            using (NpgsqlConnection objConnection = new NpgsqlConnection(strConString))
            using (NpgsqlCommand objCommand = new NpgsqlCommand(strSql, objConnection))
            {
                objCommand.Parameters.AddRange(arrParams);
                new NpgsqlDataAdapter(objCommand).Fill(dsResult);
            }
            return dsResult;
        }
    }

    #endregion
}
