// Sign-in stand-in: the application's sign-in service is not part of this project. It signs in a user id
// that the database lists, with no password, and sets what the Contract Info page reads of a session.
using System;
using System.Data;
using System.Web.UI.WebControls;
using FT;
using Npgsql;
using TradingBalLib;

/// <summary>
/// Signs a user in by id alone. It loads the user's exchanges into a User kept in the session,
/// records the staff user against the session id, then moves to the Contract Info page.
/// </summary>
public class Tablet_Default : BasePage
{
    protected TextBox txtUserId;
    protected Button btnSignIn;
    protected Label lblErrMsg;

    #region Events
    protected void btnSignIn_Click(object sender, EventArgs e)
    {
        // One command returns two result sets: table 0 holds the user row and table 1 its
        // exchanges.
        DataSet dsUser = DBHelper.FillDataSet(new DataSet(), DBHelper.ConString,
            "SELECT nStaffUserId FROM app_user WHERE sUserId = @user; " +
            "SELECT sExchangeName, sInstruments, bLoginAllowed FROM user_exchange WHERE sUserId = @user ORDER BY sExchangeName;",
            new NpgsqlParameter("user", txtUserId.Text.Trim()));
        // An unknown id returns here and leaves the session untouched.
        if (dsUser.Tables[0].Rows.Count == 0)
        {
            lblErrMsg.Text = "Unknown user id.";
            return;
        }

        User objUser = new User();
        foreach (DataRow drExchange in dsUser.Tables[1].Rows)
        {
            objUser.ExchangesAllowed[drExchange["sExchangeName"].ToString()] = drExchange["sInstruments"].ToString();
            // Every exchange enters ExchangesAllowed, and only flagged ones also enter
            // LoginAllowed, which keeps LoginAllowed a subset.
            if (Convert.ToBoolean(drExchange["bLoginAllowed"]))
            {
                objUser.LoginAllowed[drExchange["sExchangeName"].ToString()] = drExchange["sInstruments"].ToString();
            }
        }
        SessionManager.GetLoggedinUser = objUser;
        Session["Token"] = Guid.NewGuid().ToString();

        object objStaffUserId = dsUser.Tables[0].Rows[0]["nStaffUserId"];
        // With a null staff user, no user_session row is written or changed for this sign-in.
        if (objStaffUserId != DBNull.Value)
        {
            Session[FTConstant.StaffUserID] = objStaffUserId;
            // The upsert replaces the staff user when the session id already has a row.
            DBHelper.FillDataSet(new DataSet(), DBHelper.ConString,
                "INSERT INTO user_session (sSessionId, nStaffUserId) VALUES (@session, @staff) " +
                "ON CONFLICT (sSessionId) DO UPDATE SET nStaffUserId = EXCLUDED.nStaffUserId",
                new NpgsqlParameter("session", Session.SessionID),
                new NpgsqlParameter("staff", objStaffUserId));
        }
        // Passing false lets the request finish instead of ending the response at this point.
        Response.Redirect("ContractInfoTablet.aspx", false);
    }
    #endregion
}
