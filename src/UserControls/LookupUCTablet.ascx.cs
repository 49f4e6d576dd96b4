/*
 * Lists the scrips that match a symbol, exchange and instrument as links, each handing that
 * scrip's "id=value" details to the browser-side SelectScrip. The settings the page sets are kept
 * in ViewState, so they survive postbacks. RegisterEvents wires the search button to
 * btnSearch_Click, and PopulateExchInst and DisplayControls build the form. GetQuotes only stores
 * the search; OnPreRender runs it through Scrip.GetLookupFromDb and builds the rows, so
 * SetSelScripList must run earlier in the same request. The queries use the signed-in user's
 * connection from SessionManager, so a user must be in the session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FT;
using FT.TradingBL;

namespace ASP
{
    /// <summary>
    /// Symbol lookup: searches the scrips of the database by exchange, instrument and symbol. Picking a result
    /// (SelectScrip in Lookup.js) hands its scrip details and selection to the page and presses its btnSubmit.
    /// </summary>
    public partial class usercontrols_lookupuctablet_ascx : UserControl
    {
        protected Label lblReqDetails;
        protected HtmlGenericControl divExchange;
        protected DropDownList DDLMarket;
        protected HtmlGenericControl divInstrument;
        protected DropDownList DDLInstrument;
        protected HtmlGenericControl divTrader;
        protected DropDownList DDLTraderAssignment;
        protected TextBox txtSymbol;
        protected Button btnSearch;
        protected Label lblErrMsg;
        protected Table tblQuotes;
        protected HtmlInputHidden hidSelToken;
        protected HtmlInputHidden hidSelSegmentId;
        protected HtmlInputHidden hidValue5;

        /// <summary>
        /// Maps trader id to name, as GenericBL.Utility.GetDefaultHashTable returns it.
        /// TraderAssignmentPopuate enumerates it, so it must be set first.
        /// </summary>
        public Hashtable htbTraderAssignment;
        /// <summary>
        /// Holds "token|segment" keys of the picked scrips. It is not in ViewState, so it lasts
        /// only for the current request.
        /// </summary>
        private List<string> lstSelScrips = new List<string>();

        #region Properties
        public bool IsMobileDevice
        {
            // Like the other ViewState properties, this reads as false, empty text or 0 while
            // unset.
            get { return Convert.ToBoolean(ViewState["IsMobileDevice"]); }
            set { ViewState["IsMobileDevice"] = value; }
        }

        public string RequestingPage
        {
            get { return Convert.ToString(ViewState["RequestingPage"]); }
            set { ViewState["RequestingPage"] = value; }
        }

        public string RequestingPageDetails
        {
            get { return Convert.ToString(ViewState["RequestingPageDetails"]); }
            set { ViewState["RequestingPageDetails"] = value; }
        }

        /// <summary>
        /// The exchange that the market list starts on.
        /// </summary>
        public string RequestMarketSegment
        {
            get { return Convert.ToString(ViewState["RequestMarketSegment"]); }
            set { ViewState["RequestMarketSegment"] = value; }
        }

        /// <summary>
        /// "INST" shows the instrument list.
        /// </summary>
        public string SelType
        {
            get { return Convert.ToString(ViewState["SelType"]); }
            set { ViewState["SelType"] = value; }
        }

        /// <summary>
        /// 1 shows the exchange list.
        /// </summary>
        public int ShowEx
        {
            get { return Convert.ToInt32(ViewState["ShowEx"]); }
            set { ViewState["ShowEx"] = value; }
        }

        public string PageFrom
        {
            get { return Convert.ToString(ViewState["PageFrom"]); }
            set { ViewState["PageFrom"] = value; }
        }

        public string Type
        {
            get { return Convert.ToString(ViewState["Type"]); }
            set { ViewState["Type"] = value; }
        }

        public string LUCValue2
        {
            get { return Convert.ToString(ViewState["LUCValue2"]); }
            set { ViewState["LUCValue2"] = value; }
        }

        public string LUCHidSelToken
        {
            // Returns the hidden field's value as the browser posted it back, which is empty until
            // a scrip is picked.
            get { return hidSelToken.Value; }
        }

        public string LUCHidSelSegmentId
        {
            get { return hidSelSegmentId.Value; }
        }

        public string LUCValue5
        {
            get { return hidValue5.Value; }
        }
        #endregion

        #region Methods
        public void RegisterEvents()
        {
            btnSearch.Click += new EventHandler(btnSearch_Click);
        }

        /// <summary>
        /// Fills the exchange and instrument lists with those of the scrips, "All" first, on the requested exchange.
        /// </summary>
        public void PopulateExchInst()
        {
            // Both lists come from one command with two result sets, each distinct and sorted.
            DataSet dsLists = DBHelper.FillDataSet(new DataSet(), SessionManager.GetLoggedinUser.UserInfo.OMConString,
                "SELECT DISTINCT sExchangeName FROM scrip ORDER BY 1; SELECT DISTINCT sInstrumentName FROM scrip ORDER BY 1;");
            FillList(DDLMarket, dsLists.Tables[0]);
            FillList(DDLInstrument, dsLists.Tables[1]);
            // When the requested exchange is not listed, "All" stays selected.
            if (DDLMarket.Items.FindByValue(RequestMarketSegment) != null)
            {
                DDLMarket.SelectedValue = RequestMarketSegment;
            }
        }

        private void FillList(DropDownList ddlList, DataTable dtItems)
        {
            ddlList.Items.Clear();
            // "All" carries an empty value, which GetLookupFromDb reads as no exchange or
            // instrument filter.
            ddlList.Items.Add(new ListItem("All", ""));
            foreach (DataRow drItem in dtItems.Rows)
            {
                ddlList.Items.Add(drItem[0].ToString());
            }
        }

        public void DisplayControls()
        {
            // These show only for exactly 1 and exactly "INST", and the trader list is hidden on
            // mobile.
            divExchange.Visible = ShowEx == 1;
            divInstrument.Visible = SelType == "INST";
            divTrader.Visible = !IsMobileDevice;
            // The text is encoded because a Label writes its text unescaped.
            lblReqDetails.Text = HttpUtility.HtmlEncode(RequestingPageDetails);
        }

        public void TraderAssignmentPopuate()
        {
            DDLTraderAssignment.Items.Clear();
            foreach (DictionaryEntry objTrader in htbTraderAssignment)
            {
                // The name is shown and the trader id is the item's value; a Hashtable gives no
                // set order.
                DDLTraderAssignment.Items.Add(new ListItem(Convert.ToString(objTrader.Value), Convert.ToString(objTrader.Key)));
            }
        }

        /// <summary>
        /// Searches the symbol on the chosen exchange and instrument; the results are listed, and kept over
        /// postbacks, when the control renders.
        /// </summary>
        public void GetQuotes(string strSymbol)
        {
            // The list choices are captured now, so later changes to the lists don't alter the
            // search until it runs again. An empty symbol lists every scrip the lists allow.
            ViewState["QuoteSymbol"] = strSymbol;
            ViewState["QuoteExchange"] = DDLMarket.SelectedValue;
            ViewState["QuoteInstrument"] = DDLInstrument.SelectedValue;
        }

        /// <summary>
        /// Marks the listed scrips of these tokens and segments as picked.
        /// </summary>
        public void SetSelScripList(string[] arrTokens, string[] arrSegmentIds)
        {
            // Pairs the two arrays by index and ignores the extra items of the longer one:
            // ({"101","102"}, {"1"}) marks only "101|1".
            for (int i = 0; i < arrTokens.Length && i < arrSegmentIds.Length; i++)
            {
                lstSelScrips.Add(arrTokens[i] + "|" + arrSegmentIds[i]);
            }
        }
        #endregion

        #region Events
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // The symbol is trimmed and upper-cased before it is kept.
            GetQuotes(txtSymbol.Text.Trim().ToUpper());
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // With no stored search nothing is listed. Once a search is stored, every later render
            // runs it again, and that is how the list survives postbacks, since rows added in code
            // are not kept in ViewState.
            if (ViewState["QuoteSymbol"] == null)
            {
                return;
            }

            Scrip objFilter = new Scrip();
            objFilter.Symbol = Convert.ToString(ViewState["QuoteSymbol"]);
            objFilter.ExchangeName = Convert.ToString(ViewState["QuoteExchange"]);
            objFilter.InstrumentName = Convert.ToString(ViewState["QuoteInstrument"]);
            // A null result means that no scrip matched.
            Collection<Scrip> colScrips = Scrip.GetLookupFromDb(SessionManager.GetLoggedinUser.UserInfo.OMConString, objFilter);
            if (colScrips == null)
            {
                // The text is encoded because the symbol is user input.
                lblErrMsg.Text = HttpUtility.HtmlEncode("No scrip found for " + objFilter.Symbol + ".");
                return;
            }

            foreach (Scrip objScrip in colScrips)
            {
                string strStrikePrice = GetDisplayStrike(objScrip);
                // Joins the non-empty parts with spaces, giving "NSE OPTIDX ABC 30DEC2026 150.00
                // CE"; a scrip without a series, expiry, strike or option type shows only the
                // rest.
                string strDesc = string.Join(" ", new string[] { objScrip.ExchangeName, objScrip.InstrumentName, objScrip.Symbol,
                    objScrip.Series, objScrip.ExpiryDate, strStrikePrice, objScrip.OptionType }.Where(strPart => strPart.Length > 0));
                // The pieces follow FieldId order. Expiry, option type and strike become "NA" when
                // empty, so FindValue returns "NA" rather than empty text for them.
                string strScripDetails = (int)FieldId.MarketSegmentId + "=" + objScrip.MarketSegmentId + "|" +
                    (int)FieldId.Token + "=" + objScrip.TokenNo + "|" +
                    (int)FieldId.Exchange + "=" + objScrip.ExchangeName + "|" +
                    (int)FieldId.Instrument + "=" + objScrip.InstrumentName + "|" +
                    (int)FieldId.Symbol + "=" + objScrip.Symbol + "|" +
                    (int)FieldId.Expiry + "=" + NAIfEmpty(objScrip.ExpiryDate) + "|" +
                    (int)FieldId.OptionType + "=" + NAIfEmpty(objScrip.OptionType) + "|" +
                    (int)FieldId.StrikePrice + "=" + NAIfEmpty(strStrikePrice) + "|" +
                    (int)FieldId.ScripDescription + "=" + strDesc + "|" +
                    (int)FieldId.DecimalLocator + "=" + objScrip.DecimalLocator;

                HtmlAnchor objLink = new HtmlAnchor();
                objLink.HRef = "javascript:void(0);";
                objLink.InnerText = strDesc;
                // The details are escaped for a single-quoted script literal; token and segment
                // are integers and need no escaping. ClientID plus "_" is passed to SelectScrip as
                // its last argument.
                objLink.Attributes["onclick"] = "SelectScrip('" + HttpUtility.JavaScriptStringEncode(strScripDetails) + "', '" +
                    objScrip.TokenNo + "', '" + objScrip.MarketSegmentId + "', '" + ClientID + "_'); return false;";
                TableCell tcQuote = new TableCell();
                tcQuote.Controls.Add(objLink);
                TableRow trQuote = new TableRow();
                trQuote.Cells.Add(tcQuote);
                // The key has the same layout as in SetSelScripList, so a picked scrip gets the
                // "selected" row class.
                if (lstSelScrips.Contains(objScrip.TokenNo + "|" + objScrip.MarketSegmentId))
                {
                    trQuote.CssClass = "selected";
                }
                tblQuotes.Rows.Add(trQuote);
            }
        }
        #endregion

        #region Helper Methods
        private static string NAIfEmpty(string strValue)
        {
            // Example: "" gives "NA", and "CE" stays "CE".
            return strValue.Length > 0 ? strValue : "NA";
        }

        /// <summary>
        /// The strike as the user reads it: the stored strike less the scale that the contract page applies.
        /// </summary>
        private static string GetDisplayStrike(Scrip objScrip)
        {
            // An empty strike (null in the database) stays empty, and so becomes "NA" in the
            // details.
            if (objScrip.StrikePrice.Length == 0)
            {
                return string.Empty;
            }
            int nExchangeId = CommonMethods.GetExchangeId(objScrip.ExchangeName, objScrip.InstrumentName);
            // By default the strike is divided by 100, so a stored 1500000 on NSE gives
            // "15000.00". The format keeps two to four decimals, so 12.34567 shows as "12.3457".
            double dScale = 100;
            // For MCX the instrument must equal "OPTCUR" as stored, because unlike GetExchangeId
            // this test does not upper-case it; a match divides by 10000.
            if (nExchangeId == (int)Exchange.MCX && objScrip.InstrumentName == "OPTCUR")
            {
                dScale = 10000;
            }
            else if (nExchangeId == (int)Exchange.MSEI)
            {
                // MSE currency contracts (Exchange.MSEI) divide by 10000000.
                dScale = 10000000;
            }
            else if (nExchangeId == (int)Exchange.NSECDS)
            {
                // NSECDS uses the scrip's own DecimalLocator as the divisor, so 7250000 with a
                // locator of 100000 gives "72.50".
                dScale = Convert.ToDouble(objScrip.DecimalLocator);
            }
            return (Convert.ToDouble(objScrip.StrikePrice) / dScale).ToString("0.00##", CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
