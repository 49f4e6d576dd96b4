/*
 * Builds a contract information report. On first load it clears the hidden selection fields, sets
 * up the instrument lookup control with today's date and registers a startup script carrying the
 * configured base path. On submit it fetches a DataSet for the selected token, segment and date.
 * It then renders the first row of table 0 into the contract table and the first row of table 1
 * into the margin table. Every request first checks two session values and stops early when either
 * is missing. Several row-builder helpers produce the table rows, each holding a key, an O or M
 * marker and a value in one or two cells.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FTWebControl;
using TradingBalLib.BAL;
using TradingBalLib;
using GenericBL;

public partial class Tablet_ContractInfoTablet : FT.BasePage
{
    #region Page Events
    protected void Page_Load(object sender, EventArgs e)
    {
        // The Utility instance is keyed by the session id and is used only on first load, to
        // supply the default hash table for the lookup control's trader assignment.
        Utility utility = new Utility(Session.SessionID);
        // A missing token sends the browser to Default.aspx. Passing false to Redirect does not
        // end the response, so the explicit return is what keeps the rest of Page_Load from
        // running.
        if (Session["Token"] == null)
        {
            Response.Redirect("Default.aspx", false);
            return;
        }
        // With a token but no staff user id, the page writes a navigation script instead of
        // redirecting, then stops before any control is set up.
        if (Session[FTConstant.StaffUserID] == null)
        {
            fn_SessionOut();
            return;
        }

        // Read on every request but only used below, to build the first-load startup script.
        string strBasePath = System.Configuration.ConfigurationSettings.AppSettings["BasePath"];
        if (!IsPostBack)
        {
            // First load only: the hidden token and segment fields start empty, so a fresh page
            // carries no earlier selection.
            hidSelToken.Value = "";
            hidSelSegId.Value = "";
            LookupUC.SelType = "INST";
            LookupUC.Visible = true;
            LookupUC.PageFrom = "MRN,BAW";
            LookupUC.Type = "Tablet/ContractInfoTablet";
            // The date box defaults to today as two-digit day, month abbreviation and four-digit
            // year. The same text is passed to the lookup control, so both start on the same day.
            txtDate.Text = DateTime.Now.ToString(strDateFormat);
            LookupUC.LUCValue2 = txtDate.Text;
            LookupUC.ShowEx = 1;

            // The default hash table is assigned before TraderAssignmentPopuate is called; keep
            // that order when changing this block.
            LookupUC.htbTraderAssignment = utility.GetDefaultHashTable();
            LookupUC.TraderAssignmentPopuate();
            // Builds a script block that calls the client-side PopulateURL function with the base
            // path. RegisterStartupScript emits it once under the key LoadScript, near the end of
            // the form.
            string strScript = "<script language=javascript>" +
                "PopulateURL('" + strBasePath + "');" +
                "</script>";

            Page.RegisterStartupScript("LoadScript", strScript);
        }
        // ContractInfo_Load runs on first load and on every postback, but only after both session
        // checks have passed.
        ContractInfo_Load(sender, e);
    }
    #endregion

    #region Events
    /// <summary>
    /// Clears earlier output and checks the lookup selection. It then calls GetContractInfoRpt and
    /// fills the contract table from table 0 and the margin table from table 1 of the result.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // A postback still raises this event after Page_Load has turned the visitor away, so the
        // same session checks stop the report here.
        if (Session["Token"] == null || Session[FTConstant.StaffUserID] == null)
        {
            return;
        }
        // The hidden fields take the current lookup selection before any check of it. They keep the
        // token and segment of the latest submit even when validation fails.
        hidSelToken.Value = LookupUC.LUCHidSelToken;
        hidSelSegId.Value = LookupUC.LUCValue5;
        // Each submit starts from a blank message, hidden section literals and empty tables, so a
        // failed or empty lookup never shows rows from the previous instrument.
        lblErrMsg.Text = "";
        FTWebLiteral17.Visible = false;
        FTWebLiteral18.Visible = false;
        tblContractInfoContent.Rows.Clear();
        tblMarginInfoContent.Rows.Clear();
      
        // Both the token and the segment id must be non-empty, because they are converted to
        // numbers further down. This is an exact comparison with the empty string.
        if (LookupUC.LUCHidSelToken == "" || LookupUC.LUCHidSelSegmentId == "")
        {
            // Both report sections stay hidden here because their literals were switched off just
            // above.
            ShowMsg("Please select a valid instrument.");
        }
        else
        {
            TableRow tr;

            lblErrMsg.Text = "";
            ContractInfoBAL csBAL = new ContractInfoBAL();
            if (LookupUC.LUCHidSelToken == "" || LookupUC.LUCHidSelSegmentId == "")
            {
                ShowMsg("Please Select Token/SegmentId.");
                return;
            }
            hidSelSegId.Value = LookupUC.LUCValue5;           

            string strDate = txtDate.Text;
            // The token becomes a long and the segment id an int; text that is not a number makes
            // these conversions throw before the call is made. The date goes in as the raw text of
            // the date box, together with the session id and dclContractInfo.
            DataSet dsContractinfo = csBAL.GetContractInfoRpt(Convert.ToInt64(LookupUC.LUCHidSelToken), int.Parse(LookupUC.LUCHidSelSegmentId), strDate, Session.SessionID, dclContractInfo);
            // A DataSet with no tables, or with an empty first table, ends the submit with No Data
            // Found, so the margin section is never reached in those cases.
            if (dsContractinfo.Tables.Count > 0)
            {
                if (dsContractinfo.Tables[0].Rows.Count > 0)
                {
                    // The loop walks every row of table 0, but only the row at index 0 adds
                    // anything. With three rows, for example, rows 1 and 2 produce no output.
                    for (int i = 0; i < dsContractinfo.Tables[0].Rows.Count; i++)
                    {
                        if (i == 0)
                        {
                            // The contract section literal is shown, and a 50-pixel spacer row
                            // becomes the first row of the table.
                            FTWebLiteral17.Visible = true;
                            tr = fn_fillTableTitle("razerTable");
                            tblContractInfoContent.Rows.Add(tr);
                            // The product type is upper-cased before comparing, so futures,
                            // Futures and FUTURES all take the futures layout; a DBNull type
                            // converts to an empty string and takes this layout. Here the first
                            // six fields use fn_fillTableHeader3, which gives two cells with a
                            // LinkButton key. The later fields use the single-cell razerTable
                            // layout of fn_fillTable.
                            if (Convert.ToString(dsContractinfo.Tables[0].Rows[i]["PRODUCTTYPE"]).ToUpper() != "FUTURES")
                            {
                                tr = fn_fillTableHeader3("razerTable", "Contract Name", "Manditory", dsContractinfo.Tables[0].Rows[i]["CONTRACTNAME"].ToString(), "Contract Name");
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableHeader3("razerTable", "Ser. Type", "Manditory", dsContractinfo.Tables[0].Rows[i]["SERTYPENAME"].ToString(), "Ser. Type");
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableHeader3("razerTable", "OrderEntry", "Manditory", dsContractinfo.Tables[0].Rows[i]["ORDERENTRYALLOWED"].ToString(), "OrderEntry");
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableHeader3("razerTable", "OrderAmend", "Manditory", dsContractinfo.Tables[0].Rows[i]["ORDERMODIFICATIONALLOWED"].ToString(), "OrderAmend");
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableHeader3("razerTable", "OrderBookDisplay", "Manditory", dsContractinfo.Tables[0].Rows[i]["ORDERBOOKDISPLAYALLOWED"].ToString(), "OrderBookDisplay");
                                tblContractInfoContent.Rows.Add(tr);
                                // The circuit break row is built first but only added when the
                                // column converts to a decimal above zero. A limit of 2.5 shows
                                // the row, while 0 or -1 leaves it out. The column must therefore
                                // hold a convertible number.
                                tr = fn_fillTableHeader3("razerTable", "LurcutLimit", "Manditory", dsContractinfo.Tables[0].Rows[i]["CIRCUITBREAKLIMIT"].ToString(), "LurcutLimit");
                                if (Convert.ToDecimal(dsContractinfo.Tables[0].Rows[i]["CIRCUITBREAKLIMIT"]) > 0)
                                    tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTable("razerTable", "MaxOrderQty", "Manditory", dsContractinfo.Tables[0].Rows[i]["MAXQTYLIMIT"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTable("razerTable", "MinOrderQty", "Manditory", dsContractinfo.Tables[0].Rows[i]["MINQTYLIMIT"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTable("razerTable", "MaxOrderValue", "Manditory", dsContractinfo.Tables[0].Rows[i]["MAXVALUEALLOWED"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTable("razerTable", "NeariestMultipleQtyAccepted", "Manditory", dsContractinfo.Tables[0].Rows[i]["NEARESTQTY"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                            }
                            else
                            {
                                // The futures layout uses fn_fillTableTitle3 for every field. Keys
                                // are plain Labels rather than LinkButtons, so none of these rows
                                // posts back.
                                tr = fn_fillTableTitle3("Contract Name", "Manditory", dsContractinfo.Tables[0].Rows[i]["CONTRACTNAME"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("Ser. Type", "Manditory", dsContractinfo.Tables[0].Rows[i]["SERTYPENAME"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("OrderEntry", "Manditory", dsContractinfo.Tables[0].Rows[i]["ORDERENTRYALLOWED"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("OrderAmend", "Manditory", dsContractinfo.Tables[0].Rows[i]["ORDERMODIFICATIONALLOWED"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("OrderBookDisplay", "Manditory", dsContractinfo.Tables[0].Rows[i]["ORDERBOOKDISPLAYALLOWED"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                // In the futures layout the circuit break row is always added but
                                // hidden. A TableRow with Visible false is not rendered, so it
                                // never reaches the browser.
                                tr = fn_fillTableTitle3("LurcutLimit", "Manditory", dsContractinfo.Tables[0].Rows[i]["CIRCUITBREAKLIMIT"].ToString());
                                tr.Visible = false;
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("MaxOrderQty", "Manditory", dsContractinfo.Tables[0].Rows[i]["MAXQTYLIMIT"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("MinOrderQty", "Manditory", dsContractinfo.Tables[0].Rows[i]["MINQTYLIMIT"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("MaxOrderValue", "Manditory", dsContractinfo.Tables[0].Rows[i]["MAXVALUEALLOWED"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("NeariestMultipleQtyAccepted", "Manditory", dsContractinfo.Tables[0].Rows[i]["NEARESTQTY"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                            }

                            // The product type test is repeated for each group of fields; because
                            // the value is the same row's, each test picks the same side as the
                            // first one.
                            if (Convert.ToString(dsContractinfo.Tables[0].Rows[i]["PRODUCTTYPE"]).ToUpper() == "FUTURES")
                            {
                                // The gating time and freeze period rows are added but hidden in
                                // both layouts; of this group only Price Steps, taken from
                                // TICKPRICE, is shown.
                                tr = fn_fillTableTitle3("GatingTimeIn Secs.", "Manditory", dsContractinfo.Tables[0].Rows[i]["GATINGTIMEINSECS"].ToString());
                                tr.Visible = false;
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("FreezePeriodInSecs", "Manditory", dsContractinfo.Tables[0].Rows[i]["FREEZEPERIODINSECS"].ToString());
                                tr.Visible = false;
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("Price Steps", "Manditory", dsContractinfo.Tables[0].Rows[i]["TICKPRICE"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                            }
                            else
                            {
                                tr = fn_fillTable("razerTable", "GatingTimeIn Secs.", "Manditory", dsContractinfo.Tables[0].Rows[i]["GATINGTIMEINSECS"].ToString());
                                tr.Visible = false;
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTable("razerTable", "FreezePeriodInSecs", "Manditory", dsContractinfo.Tables[0].Rows[i]["FREEZEPERIODINSECS"].ToString());
                                tr.Visible = false;
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTable("razerTable", "Price Steps", "Manditory", dsContractinfo.Tables[0].Rows[i]["TICKPRICE"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                            }

                            if (Convert.ToString(dsContractinfo.Tables[0].Rows[i]["PRODUCTTYPE"]).ToUpper() == "FUTURES")
                            {
                                // MinimumSpread, from TICKPRICESPREAD, is added but hidden in both
                                // layouts.
                                tr = fn_fillTableTitle3("MinimumSpread", "Manditory", dsContractinfo.Tables[0].Rows[i]["TICKPRICESPREAD"].ToString());
                                tr.Visible = false;
                                tblContractInfoContent.Rows.Add(tr);
                            }
                            else
                            {
                                tr = fn_fillTable("razerTable", "MinimumSpread", "Manditory", dsContractinfo.Tables[0].Rows[i]["TICKPRICESPREAD"].ToString());
                                tr.Visible = false;
                                tblContractInfoContent.Rows.Add(tr);
                            }
                            if (Convert.ToString(dsContractinfo.Tables[0].Rows[i]["PRODUCTTYPE"]).ToUpper() == "FUTURES")
                            {
                                // TickValue, the anchor price from BASEPRICE and its effective
                                // date from BASEPRICEEFFDATE are shown in both layouts. The date
                                // is printed with the column value's own ToString, not with
                                // strDateFormat.
                                tr = fn_fillTableTitle3("TickValue", "Manditory", dsContractinfo.Tables[0].Rows[i]["TICKVALUE"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("Anchor Price", "Manditory", dsContractinfo.Tables[0].Rows[i]["BASEPRICE"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTableTitle3("Anchor Price Effective Date", "Manditory", dsContractinfo.Tables[0].Rows[i]["BASEPRICEEFFDATE"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                            }
                            else
                            {
                                tr = fn_fillTable("razerTable", "TickValue", "Manditory", dsContractinfo.Tables[0].Rows[i]["TICKVALUE"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTable("razerTable", "Anchor Price", "Manditory", dsContractinfo.Tables[0].Rows[i]["BASEPRICE"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                                tr = fn_fillTable("razerTable", "Anchor Price Effective Date", "Manditory", dsContractinfo.Tables[0].Rows[i]["BASEPRICEEFFDATE"].ToString());
                                tblContractInfoContent.Rows.Add(tr);
                            }
                        }
                    }
                }
                else
                {

                    ShowMsg("No Data Found.");
                    return;
                }
            }
            else
            {

                ShowMsg("No Data Found.");
                return;
            }
            // The margin section reads only the first row of table 1. It is reached only when
            // table 0 has rows, and it needs the DataSet to hold a second table.
            if (dsContractinfo.Tables[1].Rows.Count > 0)
            {
                // A spacer row comes first. LimitMarginAmount then gets the two-cell row from
                // fn_fillTableHeader2, and the other seven amounts use the single-cell razerTable
                // layout.
                tr = fn_fillTableTitle("razerTable");
                FTWebLiteral18.Visible = true;
                tblMarginInfoContent.Rows.Add(tr);
                tr = fn_fillTableHeader2("razerTable", "LimitMarginAmount", "Manditory", dsContractinfo.Tables[1].Rows[0]["LIMITMARGINAMOUNT"].ToString());
                tblMarginInfoContent.Rows.Add(tr);
                tr = fn_fillTable("razerTable", "MaxMarginAmount", "Manditory", dsContractinfo.Tables[1].Rows[0]["MAXMARGINAMOUNT"].ToString());
                tblMarginInfoContent.Rows.Add(tr);
                tr = fn_fillTable("razerTable", "ExtraMarginAmount", "Manditory", dsContractinfo.Tables[1].Rows[0]["EXTRAMARGINAMOUNT"].ToString());
                tblMarginInfoContent.Rows.Add(tr);
                tr = fn_fillTable("razerTable", "ApplicableMarginAmount", "Manditory", dsContractinfo.Tables[1].Rows[0]["APPLICABLEMARGINAMOUNT"].ToString());
                tblMarginInfoContent.Rows.Add(tr);
                tr = fn_fillTable("razerTable", "LossMarginAmount", "Manditory", dsContractinfo.Tables[1].Rows[0]["LOSSMARGINAMOUNT"].ToString());
                tblMarginInfoContent.Rows.Add(tr);
                tr = fn_fillTable("razerTable", "BuyMarginAmount", "Manditory", dsContractinfo.Tables[1].Rows[0]["BUYMARGINAMOUNT"].ToString());
                tblMarginInfoContent.Rows.Add(tr);
                tr = fn_fillTable("razerTable", "SellMarginAmount", "Manditory", dsContractinfo.Tables[1].Rows[0]["SELLMARGINAMOUNT"].ToString());
                tblMarginInfoContent.Rows.Add(tr);
                // The MaxMarketBoundAmount label shows the MAXOFFSELLBOUNDAMOUNT column.
                tr = fn_fillTable("razerTable", "MaxMarketBoundAmount", "Manditory", dsContractinfo.Tables[1].Rows[0]["MAXOFFSELLBOUNDAMOUNT"].ToString());
                tblMarginInfoContent.Rows.Add(tr);
            }
        }
    }
    #endregion

    #region Helper Methods
    /// <summary>
    /// MMM gives the month abbreviation of the current culture, so the default date text follows
    /// the server's culture settings.
    /// </summary>
    protected const string strDateFormat = "dd-MMM-yyyy";
    /// <summary>
    /// Receives the contract report's tables.
    /// </summary>
    protected DataSet dclContractInfo = new DataSet();

    /// <summary>
    /// Every message the user sees, whether about validation or no data, goes through lblErrMsg;
    /// the next submit clears it.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lblErrMsg.Text = strMsg;
    }

    /// <summary>
    /// Navigate login page if session is Out
    /// </summary>
    private void fn_SessionOut()
    {
        // Setting parent.location moves the parent window, not only this page, to the configured
        // base path when the page runs inside a frame.
        Response.Write("<script language=javascript>parent.location='" + ConfigurationSettings.AppSettings["BasePath"] + "'</script>");
    }

    /// <summary>
    /// Builds two cells. The first holds the key as a LinkButton plus an O marker for Optional or
    /// an M marker for Manditory, and the second is 25 pixels high with the value in a Label. Any
    /// other strMan adds no marker.
    /// </summary>
    protected TableRow fn_fillTableHeader3(string strRazLevel, string strKey, string strMan,string strValue, string str)
    {
        TableRow newRow_New = new TableRow();
        //Start Row 1 
        TableCell newCell_New = new TableCell();
        LinkButton lnkbtnHeaderName1 = new LinkButton();
        lnkbtnHeaderName1.CssClass = "headerCommon";
        lnkbtnHeaderName1.Text = strKey ;
        newCell_New.Controls.Add(lnkbtnHeaderName1);

        if (strMan == "Optional")
        {
            LinkButton lnkbtnHeaderName1o = new LinkButton();
            lnkbtnHeaderName1o.CssClass = "headerCommonO";
            lnkbtnHeaderName1o.Text = "O";
            newCell_New.Controls.Add(lnkbtnHeaderName1o);
        }
        if (strMan == "Manditory")
        {
            LinkButton lnkbtnHeaderName1m = new LinkButton();
            lnkbtnHeaderName1m.CssClass = "headerCommonM";
            lnkbtnHeaderName1m.Text = "M";
            newCell_New.Controls.Add(lnkbtnHeaderName1m);
        }
        newRow_New.Cells.Add(newCell_New);
        ////End Row 1

        //Start Row 2
        newCell_New = new TableCell();
        newCell_New.Height = Unit.Pixel(25);
        System.Web.UI.WebControls.Label lblValue = new System.Web.UI.WebControls.Label();
        lblValue.Text = strValue;
        newCell_New.Controls.Add(lblValue);
        newRow_New.Cells.Add(newCell_New);

        return newRow_New;
    }
    /// <summary>
    /// Gives the same two-cell LinkButton row as fn_fillTableHeader3 with one parameter fewer. The
    /// margin section uses it for its first amount.
    /// </summary>
    protected TableRow fn_fillTableHeader2(string strRazLevel, string strKey, string strMan, string strValue)
    {
        TableRow newRow_New = new TableRow();
        //Start Row 1 
        TableCell newCell_New = new TableCell();
        LinkButton lnkbtnHeaderName1 = new LinkButton();
        lnkbtnHeaderName1.CssClass = "headerCommon";
        lnkbtnHeaderName1.Text = strKey;
        newCell_New.Controls.Add(lnkbtnHeaderName1);
        
        if (strMan == "Optional")
        {
            LinkButton lnkbtnHeaderName1o = new LinkButton();
            lnkbtnHeaderName1o.CssClass = "headerCommonO";
            lnkbtnHeaderName1o.Text = "O";
            newCell_New.Controls.Add(lnkbtnHeaderName1o);
        }
        if (strMan == "Manditory")
        {
            LinkButton lnkbtnHeaderName1m = new LinkButton();
            lnkbtnHeaderName1m.CssClass = "headerCommonM";
            lnkbtnHeaderName1m.Text = "M";
            newCell_New.Controls.Add(lnkbtnHeaderName1m);
        }
        newRow_New.Cells.Add(newCell_New);
        ////End Row 1

        //Start Row 2
        newCell_New = new TableCell();
        newCell_New.Height = Unit.Pixel(25);
        System.Web.UI.WebControls.Label lblValue = new System.Web.UI.WebControls.Label();
        lblValue.Text = strValue;
        newCell_New.Controls.Add(lblValue);
        newRow_New.Cells.Add(newCell_New);

        return newRow_New;
    }

    /// <summary>
    /// Gives the same two-cell shape as fn_fillTableHeader3, but the key and marker are plain
    /// Labels, so nothing in the row renders as a postback link.
    /// </summary>
    protected TableRow fn_fillTableTitle3(string strKey, string strMan, string strValue)
    {
        TableRow newRow_New = new TableRow();
        //Start Row 1 
        TableCell newCell_New = new TableCell();
        System.Web.UI.WebControls.Label lblHeaderName1 = new System.Web.UI.WebControls.Label();
        lblHeaderName1.CssClass = "headerCommon";
        lblHeaderName1.Text = strKey ;
        newCell_New.Controls.Add(lblHeaderName1);
        if (strMan == "Optional")
        {
            System.Web.UI.WebControls.Label lblHeaderName1o = new System.Web.UI.WebControls.Label();
            lblHeaderName1o.CssClass = "headerCommonO";
            lblHeaderName1o.Text = "O";
            newCell_New.Controls.Add(lblHeaderName1o);
        }
        if (strMan == "Manditory")
        {
            System.Web.UI.WebControls.Label lblHeaderName1m = new System.Web.UI.WebControls.Label();
            lblHeaderName1m.CssClass = "headerCommonM";
            lblHeaderName1m.Text = "M";
            newCell_New.Controls.Add(lblHeaderName1m);
        }
        
        newRow_New.Cells.Add(newCell_New);
        ////End Row 1

        //Start Row 2
        newCell_New = new TableCell();
        newCell_New.Height = Unit.Pixel(25);
        System.Web.UI.WebControls.Label lblValue = new System.Web.UI.WebControls.Label();
        lblValue.Text = strValue;
        newCell_New.Controls.Add(lblValue);
        newRow_New.Cells.Add(newCell_New);

        return newRow_New;
    }
    /// <summary>
    /// Produces the same row as fn_fillTableTitle3 for the same key, marker and value.
    /// </summary>
    protected TableRow fn_fillTableTitle2(string strKey, string strMan, string strValue)
    {
        TableRow newRow_New = new TableRow();
        //Start Row 1 
        TableCell newCell_New = new TableCell();
        System.Web.UI.WebControls.Label lblHeaderName1 = new System.Web.UI.WebControls.Label();
        lblHeaderName1.CssClass = "headerCommon";
        lblHeaderName1.Text =   strKey;
        newCell_New.Controls.Add(lblHeaderName1);
        
        if (strMan == "Optional")
        {
            System.Web.UI.WebControls.Label lblHeaderName1o = new System.Web.UI.WebControls.Label();
            lblHeaderName1o.CssClass = "headerCommonO";
            lblHeaderName1o.Text = "O";
            newCell_New.Controls.Add(lblHeaderName1o);
        }
        if (strMan == "Manditory")
        {
            System.Web.UI.WebControls.Label lblHeaderName1m = new System.Web.UI.WebControls.Label();
            lblHeaderName1m.CssClass = "headerCommonM";
            lblHeaderName1m.Text = "M";
            newCell_New.Controls.Add(lblHeaderName1m);
        }
        
        newRow_New.Cells.Add(newCell_New);
        ////End Row 1

        //Start Row 2
        newCell_New = new TableCell();
        newCell_New.Height = Unit.Pixel(25);

        System.Web.UI.WebControls.Label lblValue = new System.Web.UI.WebControls.Label();
        lblValue.Text = strValue ;
        newCell_New.Controls.Add(lblValue);
       
        newRow_New.Cells.Add(newCell_New);

        return newRow_New;
    }

    /// <summary>
    /// Produces the same two-cell LinkButton row as fn_fillTableHeader2 for the same arguments.
    /// </summary>
    protected TableRow fn_fillTableHeader(string strRazLevel, string strKey,string strMan, string strValue)
    {
        TableRow newRow_New = new TableRow();
        //Start Row 1 
        TableCell newCell_New = new TableCell();
        LinkButton lnkbtnHeaderName1 = new LinkButton();
        lnkbtnHeaderName1.CssClass = "headerCommon";
        lnkbtnHeaderName1.Text = strKey ;
        newCell_New.Controls.Add(lnkbtnHeaderName1);
        
        if (strMan == "Optional")
        {
            LinkButton lnkbtnHeaderName1o = new LinkButton();
            lnkbtnHeaderName1o.CssClass = "headerCommonO";
            lnkbtnHeaderName1o.Text = "O";
            newCell_New.Controls.Add(lnkbtnHeaderName1o);
        }
        if (strMan == "Manditory")
        {
            LinkButton lnkbtnHeaderName1m = new LinkButton();
            lnkbtnHeaderName1m.CssClass = "headerCommonM";
            lnkbtnHeaderName1m.Text = "M";
            newCell_New.Controls.Add(lnkbtnHeaderName1m);
        }

        newRow_New.Cells.Add(newCell_New);
        ////End Row 1

        //Start Row 2
        newCell_New = new TableCell();
        newCell_New.Height = Unit.Pixel(25);

        System.Web.UI.WebControls.Label lblValue = new System.Web.UI.WebControls.Label();
        lblValue.Text = strValue ;
        newCell_New.Controls.Add(lblValue);

        newRow_New.Cells.Add(newCell_New);

        return newRow_New;
    }

    /// <summary>
    /// Returns a row with one empty 50-pixel cell. Both report tables use it as their leading
    /// spacer row.
    /// </summary>
    protected TableRow fn_fillTableTitle(string strRazLevel)
    {

        TableRow newRow_New = new TableRow();
        //Start Row 1 
        TableCell newCell_New = new TableCell();
        newCell_New.Width = Unit.Pixel(50);
        
        newRow_New.Cells.Add(newCell_New);
        ////End Row 1
        return newRow_New;
    }

    /// <summary>
    /// Chooses a layout from strRazLevel. For head it returns one 100-pixel cell spanning two
    /// columns, and for layer2 a 75-pixel cell plus a 25-pixel blank cell. For razerTable it fills
    /// one 100-pixel cell with the key, the value and a marker.
    /// </summary>
    protected TableRow fn_fillTable(string strRazLevel, string strKey, string strMan, string strValue)
    {
        TableRow newRowUL = new TableRow();
        TableCell newCell1UL = new TableCell();

        if (strRazLevel == "head")
        {
            newCell1UL.Width = Unit.Pixel(100);
            // In the head and layer2 layouts the key appears in bold with a colon, followed by a
            // space and the value. Both are written straight into the cell's Text as HTML.
            newCell1UL.Text = "<strong>" + strKey + ":" + "</strong> " + strValue;
            newCell1UL.ColumnSpan = 2;
            
            newRowUL.Cells.Add(newCell1UL);
           
            return newRowUL;
        }
        if (strRazLevel == "layer2")
        {
            newCell1UL.Width = Unit.Pixel(75);
            newCell1UL.Text = "<strong>" + strKey + ":" + "</strong> " + strValue;
     
            newRowUL.Cells.Add(newCell1UL);

            TableCell newCell2UL = new TableCell();
           
            newCell2UL.Width = Unit.Pixel(25);
            newCell2UL.Text = " ";
           
            newRowUL.Cells.Add(newCell2UL);
           
            return newRowUL;
        }
        if (strRazLevel == "razerTable")
        {
            newCell1UL.Width = Unit.Pixel(100);
            System.Web.UI.WebControls.Label lblHeaderName = new System.Web.UI.WebControls.Label();
            lblHeaderName.CssClass = "headerCommon";
            // For razerTable the labels follow one another: key with colon, value, then marker. A
            // MaxOrderQty of 500 with Manditory renders as MaxOrderQty:, 500 and M as adjacent
            // spans.
            lblHeaderName.Text = strKey + ":" ;
            newCell1UL.Controls.Add(lblHeaderName);
            System.Web.UI.WebControls.Label lblValue = new System.Web.UI.WebControls.Label();
            lblValue.CssClass = "headerCommon";
            lblValue.Text = strValue;
            newCell1UL.Controls.Add(lblValue);
            if (strMan == "Optional")
            {
                Label lblHeaderName1o = new Label();
                lblHeaderName1o.CssClass = "headerCommonO";
                lblHeaderName1o.Text = "O";
                newCell1UL.Controls.Add(lblHeaderName1o);
            }
            if (strMan == "Manditory")
            {
                Label lblHeaderName1m = new Label();
                lblHeaderName1m.CssClass = "headerCommonM";
                lblHeaderName1m.Text = "M";
                newCell1UL.Controls.Add(lblHeaderName1m);
            }

        }
        // Reached by razerTable and by any level the branches above do not match. For an unmatched
        // level the row gets a single empty cell, since head and layer2 have already returned.
        newRowUL.Cells.Add(newCell1UL);
        return newRowUL;
    }
    #endregion
}
