/*
 * Shows contract details and margin figures for one scrip, together with a symbol lookup control,
 * for desktop, mobile and tablet browsers. The scrip's fields arrive as one '|'-separated string:
 * from the SD query parameter on first load and from a hidden field on postback. ContractInfo_Load
 * either passes these fields straight to PopulateContractInfo or, on mobile, first reloads the
 * scrip from the database by token and segment. PopulateContractInfo normalizes expiry, option
 * type and strike, queries contract and span-margin data, and writes formatted text into two
 * label/value dictionaries built by InitContractInfoItems. DisplayInfo then renders those
 * dictionaries as server table rows or, for tablets, as HTML text. The second half of the load
 * configures the lookup control, and SetAllowedExchange limits its exchange list to a fixed set of
 * instruments per exchange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Collections.ObjectModel;


using FT;
using FT.TradingBL;
using FT.GenericBL;
using FTWebControl;

public partial class Tablet_ContractInfoTablet : BasePage
{
    protected HtmlHead hdContractInfo;
    protected HtmlInputHidden hidSelToken;
    protected HtmlInputHidden hidSelSegId;
    protected ASP.usercontrols_lookupuctablet_ascx LookupUC;
    protected ValidationSummary vsLookup;
    protected ASP.usercontrols_pagemenumuc_ascx PMUC;
    protected ASP.usercontrols_popupheader_ascx PopupHeader1;
    protected HtmlGenericControl divDetails;
    protected FTWebLiteral FTWebLiteral17;
    protected Table tblContractInfoContent;
    protected HtmlGenericControl ci;
    protected FTWebLiteral FTWebLiteral18;
    protected Table tblMarginInfoContent;
    protected HtmlGenericControl mi;
    protected FTWebLabel lblErrMsg;
    protected HtmlGenericControl divStyle;
    protected ASP.usercontrols_pagemenumuc_ascx PageMenuUC1;
    protected HtmlInputHidden hdnConcatValues;
    protected HtmlInputHidden hidPageName;
    protected FTWebButton btnSubmit;
    protected TextBox txtDate;
    protected HtmlForm frmContractInfo;

    /// <summary>
    /// Holds the scrip fields split from strScripDetails on '|'. CommonMethods.FindValue looks each
    /// field up in it by the numeric FieldId turned into text.
    /// </summary>
    private string[] arrScripDetails;
    /// <summary>
    /// The device flags steer layout. Mobile gets one label/value pair per row and skips strike
    /// scaling in PopulateContractInfo. Tablet switches DisplayInfo to the HTML-string renderer.
    /// Both flags are computed again at the start of the lookup block.
    /// </summary>
    protected bool IsMobileRequest = false;
    protected bool IsTabletRequest = false;
    private string strScripDetails = string.Empty;
    /// <summary>
    /// Starts as the base title and gets " - " plus the scrip description once a contract row is
    /// found. Being protected, like strCSS and strExAllowed, it can be read from the page's inline
    /// markup.
    /// </summary>
    protected string strPageTitle = string.Empty;
    protected string strExAllowed = string.Empty; 
    protected string strOrderType = string.Empty;

    /// <summary>
    /// Filled from the quoteSymbol query parameter on first load, upper-cased, and handed to the
    /// lookup control's quote request.
    /// </summary>
    public string strQuoteSymbol = string.Empty;
    private const string CONST_STR_NA = "NA";
    /// <summary>
    /// Exchange ids whose price tick is divided by the row's own nDecimalLocator and shown to four
    /// decimals. Any other exchange divides the tick by 100. Array.IndexOf searches linearly, so
    /// the order of entries has no effect.
    /// </summary>
    private static readonly int[] arrDecimalLocatorExchangeIds = new int[] { 1024, 1025, 11, 12, 13, 14, 2048, 2049, 268435456, 268435457, 38, 39 };
    /// <summary>
    /// Static, so it is read from configuration once, when the class is first used, and not on
    /// every request. It is passed to most of the ErrorLog calls in this class.
    /// </summary>
    private static bool bIncludeStackTrace = GenericConfigManager.EXCEPTION_STACKTRACE_STATUS;
    /// <summary>
    /// Filled from the session on demand by SetAllowedExchange, which then reads its
    /// allowed-exchange lists.
    /// </summary>
    private User objUser;
    /// <summary>
    /// Label/value items keyed by td... names. InitContractInfoItems creates them,
    /// PopulateContractInfo sets Value by key, and both renderers walk Values. A key spelled
    /// differently in one place throws KeyNotFoundException, which the catch turns into the CI1
    /// message.
    /// </summary>
    private Dictionary<string, ContractInfoItem> contractInfo;
    /// <summary>
    /// Margin items, built and looked up the same way as contractInfo. The keys without a td prefix
    /// are never written by PopulateContractInfo.
    /// </summary>
    private Dictionary<string, ContractInfoItem> marginInfo;
    protected string strCSS = string.Empty;
    /// <summary>
    /// Number of label/value pairs per rendered row. Each pair takes two table cells, so a header
    /// cell spans columns * 2. The default is 2, and the Columns query parameter can replace it
    /// during load.
    /// </summary>
    private int columns = 2;
    
    /// <summary>
    /// Chooses which dictionary a render call reads and which control it fills.
    /// </summary>
    private enum InfoType
    {
        ContractInfo,
        MarginInfo
    }
    /// <summary>
    /// Gives access to the per-row pair count. A Columns query parameter read during load overrides
    /// any value set here beforehand.
    /// </summary>
    public int Columns
    {
        get { return columns; }
        set { columns = value; }
    }
    /// <summary>
    /// The contract information and lookup part of the load; Page_Load runs it after the session check.
    /// </summary>
    private void ContractInfo_Load(object sender, EventArgs e)
    {
        // The load runs as two independent try blocks. A failure in this contract part sets the
        // CI1 message, but the lookup part below still runs, and the lookup part only logs its own
        // errors.
        try
        {
            // Removes a requesting-page name left in session by an earlier request. The lookup
            // part stores it again only when a mobile or tablet request carries ReqPageId.
            if (Session["ReqPageName"] != null)
            {
                Session.Remove("ReqPageName");
            }

            string strStrikePrice;

            if (Request.QueryString["Columns"] != null)
            {
                // TryParse writes 0 when parsing fails, so a value such as Columns=abc or
                // Columns=-3 falls back to 2 on the next line. This matters because the renderers
                // compute itemInRow % columns, and modulo by 0 throws DivideByZeroException.
                int.TryParse(Request.QueryString["Columns"].ToString(), out columns);
                if(columns <= 0) { columns = 2; }
            }

            // Contract details are filled only when a user is logged in. Without one, the contract
            // section stays unrendered, while the lookup block below still runs.
            if (SessionManager.GetLoggedinUser != null)
            {

                IsMobileRequest = Utility.IsMobileDevice();
                IsTabletRequest = Utility.IsTabletDevice();
                // This stylesheet choice is replaced later in the load by the market watch one, so
                // only the later assignment reaches the page.
                strCSS = Utility.IncludeCSS("Info");

                strPageTitle = "Contract Information";
                // On first load the scrip string comes from the SD query parameter. On postback it
                // comes from hdnConcatValues, so the client has to keep that field filled for the
                // same contract to be shown again.
                if (!Page.IsPostBack)
                {
                    if (Request.QueryString["SD"] != null)
                    {
                        strScripDetails = Request.QueryString["SD"].ToString();
                    }
                    if (IsMobileRequest)
                    {
                        // The page menu is built for mobile only on first load; the PMUC menu in
                        // the lookup block is built on every mobile or tablet request.
                        PageMenuUC1.CreatePageMenu("ContractInfo");
                    }
                }
                else
                {
                    strScripDetails = hdnConcatValues.Value;
                }

                // Each "AMP;" in the scrip string is turned back into '&' before splitting, so "M
                // AMP; M" reaches FindValue as "M & M".
                if (strScripDetails.IndexOf("AMP;") != -1)
                {
                    strScripDetails = strScripDetails.Replace("AMP;", "&");
                }
                // An empty scrip string skips all data access. The items are built with no values
                // and rendered anyway, so the labels still appear.
                if (strScripDetails.Length > 0)
                {
                    this.arrScripDetails = strScripDetails.Split('|');
                    if (arrScripDetails != null)
                    {
                        // Desktop and tablet pass the fields exactly as they appear in the scrip
                        // string, including a strike in display units, which PopulateContractInfo
                        // then scales.
                        if (!IsMobileRequest)
                        {
                            this.PopulateContractInfo(CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.MarketSegmentId)), CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.Token)), CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.Exchange)), CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.Instrument)), CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.Symbol)), CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.Expiry)), CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.OptionType)), CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.StrikePrice)), CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.ScripDescription)), CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.DecimalLocator)));
                        }
                        else
                        {
                            
                            // Mobile uses only segment and token from the string and reloads
                            // everything else from the database. Convert.ToInt32 throws on a blank
                            // or non-numeric token, and the request then ends in the CI1 message.
                            string strMarketSegmentID = CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.MarketSegmentId));
                            string strScripTokenID = CommonMethods.FindValue(arrScripDetails, Convert.ToString((int)FieldId.Token));
                            Scrip objScrip = new Scrip();
                            objScrip.TokenNo = Convert.ToInt32(strScripTokenID);
                            objScrip.MarketSegmentId = Convert.ToInt32(strMarketSegmentID);

                            Collection<Scrip> scolCollection =Scrip.GetLookupFromDb(SessionManager.GetLoggedinUser.UserInfo.OMConString, objScrip);
                            // Only the first scrip of the result is used. An empty collection
                            // throws at index 0, and the catch below handles it.
                            if (scolCollection != null)
                            {
                                // The stored strike is divided by 100 for the description text
                                // only, so "755000" becomes "7550.00". A blank strike leaves that
                                // slot empty.
                                if (scolCollection[0].StrikePrice.Length > 0)
                                {
                                    double strikePrice =  Convert.ToDouble(scolCollection[0].StrikePrice) / 100;
                                    strStrikePrice = strikePrice.ToString("F2");
                                }
                                else
                                {
                                    strStrikePrice = "";
                                }
                                // The description joins exchange, instrument, symbol, series,
                                // expiry, strike, option type and token. PopulateContractInfo
                                // shows it in divDetails and appends it to the page title.
                                string desc = scolCollection[0].ExchangeName + " "
                                     + scolCollection[0].InstrumentName + " "
                                     + scolCollection[0].Symbol + " "
                                     + scolCollection[0].Series + " "
                                     + scolCollection[0].ExpiryDate + " "
                                     + strStrikePrice + "  "
                                     + scolCollection[0].OptionType + "  "
                                     + scolCollection[0].TokenNo;
                               
                                // The raw stored strike is passed, not the divided one. Because
                                // PopulateContractInfo skips strike scaling for mobile requests,
                                // the value reaches GetContractInfoData exactly as stored.
                                this.PopulateContractInfo(strMarketSegmentID, strScripTokenID, scolCollection[0].ExchangeName, 
                                    scolCollection[0].InstrumentName, scolCollection[0].Symbol, scolCollection[0].ExpiryDate, 
                                    scolCollection[0].OptionType, scolCollection[0].StrikePrice, desc, scolCollection[0].DecimalLocator);
                            }
                        }
                    }
                }
                else
                {
                    InitContractInfoItems();
                    DisplayInfo();
                }
            }
        }
        catch (Exception ex)
        {
            // CI1 is the single user-facing message for any failure in the contract part. The
            // exception details go only to the log.
            lblErrMsg.Text = MsgManager.GetMsgCodeValue("CI1");
            ErrorLog.WriteLog("ContractInfo.aspx", "Page_Load", bIncludeStackTrace, ex);
        }

        //Lookup Starts

        try
        {
            // The device flags are recomputed here so this block still has them when the contract
            // block threw before setting them.
            IsMobileRequest = Utility.IsMobileDevice();
            IsTabletRequest = Utility.IsTabletDevice();

            // This overwrites the "Info" stylesheet chosen above. The later assignment decides
            // which CSS the page includes.
            strCSS = Utility.IncludeCSS("MarketWatch");
            LookupUC.IsMobileDevice = IsMobileRequest;

               

            // Query parameters for the lookup control are applied only on mobile and tablet
            // requests. Desktop requests use the control's own defaults.
            if (IsMobileRequest || IsTabletRequest)
            {
                if (Request.QueryString["ReqPageId"] != null)
                {
                    LookupUC.RequestingPage = (Request.QueryString["ReqPageId"].ToString());
                    // The requesting page is kept in session for the next request, and the
                    // contract block removes it again at the start of every load.
                    Session["ReqPageName"] = (Request.QueryString["ReqPageId"].ToString());
                }

                if (Request.QueryString["Desc"] != null)
                {
                    LookupUC.RequestingPageDetails = (Request.QueryString["Desc"].ToString());
                }

                 if (Request.QueryString["ReqMktSeg"] != null)
                {
                    strOrderType = Request.QueryString["ReqMktSeg"].ToString();

                    LookupUC.RequestMarketSegment = strOrderType;
                    // The segment is kept in view state so that a later request carrying
                    // LOGINALLOWEDERROR can restore it on the lookup control.
                    ViewState.Add("MarketType", strOrderType);
                }

                // This local label is found inside LookupUC. Within this block it hides the page's
                // own lblErrMsg field, so messages set here appear in the lookup control.
                Label lblErrMsg = (Label)LookupUC.FindControl("lblErrMsg");
                if (Request["LOGINALLOWEDERROR"] != null)
                {
                    // HtmlEncode makes the query text appear as plain text in the label rather
                    // than as markup.
                    lblErrMsg.Text = HttpUtility.HtmlEncode(Request.QueryString["LOGINALLOWEDERROR"].ToString());

                    LookupUC.RequestMarketSegment = Convert.ToString(ViewState["MarketType"]);
                }
                else
                {
                    // The label is cleared on every request without the error, so an earlier
                    // message does not linger across postbacks.
                    lblErrMsg.Text = string.Empty;
                }

                PMUC.CreatePageMenu("SymbolLookup");
            }

            // RegisterEvents and SetAllowedExchange run on every request, before the first-load
            // setup, so strExAllowed is rebuilt on postbacks too.
            LookupUC.RegisterEvents();
            SetAllowedExchange();

            if (!Page.IsPostBack)
            {

                // Exchange and instrument lists and the initial control layout are set up only on
                // first load. On postback the control keeps its state.
                LookupUC.PopulateExchInst();
                LookupUC.DisplayControls();

                if (Request.QueryString.Count > 0)
                {
                    if (Request.QueryString["quoteSymbol"] != null)
                    {
                        // The symbol is upper-cased before the quote request, so "infy" is looked
                        // up as "INFY".
                        strQuoteSymbol = Request.QueryString["quoteSymbol"].ToString().ToUpper();
                        LookupUC.GetQuotes(strQuoteSymbol);
                    }
                }
            }

            // Selected scrips arrive as two '|'-separated lists, token and segment id, matched by
            // position. Both must be non-empty for the selection to be restored on the control.
            if (hidSelToken.Value.Length > 0 && hidSelSegId.Value.Length > 0)
            {
                string[] arrToken = hidSelToken.Value.Split('|');
                string[] arrSegId = hidSelSegId.Value.Split('|');

                LookupUC.SetSelScripList(arrToken, arrSegId);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("Lookup.cs", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        //Lookup Ends
    }
    /// <summary>
    /// Turns the incoming fields into the forms the contract query expects, reads contract data and
    /// span margin for the scrip, and writes formatted text into contractInfo and marginInfo before
    /// rendering. Every string argument is trimmed without a null check. Any exception is logged
    /// and shown as CI1, and rendering is then skipped for that request.
    /// </summary>
    public void PopulateContractInfo(string strMarketSegmentID, string strScripTokenID, string strExchangeName,
        string strInstrumentName, string strSymbol, string strExpiryDate,
        string strOptionType, string strStrikePrice, string strScripDesc, string decLocator)
    {
        try
        {
            // The exchange id is derived from the exchange and instrument names rather than passed
            // in. It drives every exchange-specific branch below and both database calls.
            int exchangeID = CommonMethods.GetExchangeId(strExchangeName.Trim(), strInstrumentName.Trim());

            //Convert SPOT instrument to COM
            if (strInstrumentName.Trim().ToUpper().Equals("SPOT"))
            {
                // From here on, strInstrumentName is COM for spot scrips. The FUTCOM/OPTFUT tests
                // and GetMarketSegmentID below therefore see COM, not SPOT.
                if (exchangeID == (int)Exchange.NCDEXSPOT)
                {
                    strInstrumentName = "COM";
                }
                else
                {
                    strInstrumentName = "COM";
                }
            }

            // A blank or "NA" expiry (any letter case) is sent as the literal text "NULL". Any
            // other value goes through CommonMethods.ConvertToSeconds and is sent as a whole
            // number.
            if (strExpiryDate.Trim().Length == 0 || strExpiryDate.Trim().ToUpper().Equals(CONST_STR_NA))
            {
                strExpiryDate = "NULL";
            }
            else
            {
                int nExpiryDate = Convert.ToInt32(CommonMethods.ConvertToSeconds(strExpiryDate));
                strExpiryDate = nExpiryDate.ToString();
            }

            // Only an exact upper-case "NA" option type is cleared, and it becomes empty text
            // rather than "NULL".
            if (strOptionType.Trim().Equals(CONST_STR_NA))
            {
                strOptionType = string.Empty;
            }

            // A blank or upper-case "NA" strike is sent as the literal text "NULL", like the
            // expiry.
            if (strStrikePrice.Trim().Length == 0 || strStrikePrice.Trim().Equals(CONST_STR_NA))
            {
                strStrikePrice = "NULL";
            }
            else
            {
                // Desktop and tablet strikes arrive in display units and are scaled to stored
                // units here. Mobile strikes already come from the database in stored units and
                // pass through unchanged.
                if (!IsMobileRequest)
                {
                    double dStrikePrice;
                    // Scaling depends on the exchange. An MCX OPTCUR strike of 75.25 becomes
                    // 752500, an MSEI strike of 75.25 becomes 752500000, NSECDS multiplies by the
                    // decLocator text, and every other exchange multiplies by 100, so 1500.5
                    // becomes 150050. A non-numeric strike or decLocator throws.
                    if (exchangeID == (int)Exchange.MCX && strInstrumentName == "OPTCUR")
                    {
                        dStrikePrice = Convert.ToDouble(strStrikePrice) * 10000;
                    }
                    else if (exchangeID == (int)Exchange.MSEI)
                    {
                        dStrikePrice = Convert.ToDouble(strStrikePrice) * 10000000;
                    }
                    else if (exchangeID == (int)Exchange.NSECDS)
                    {
                        dStrikePrice = Convert.ToDouble(strStrikePrice) * Convert.ToDouble(decLocator);
                    }
                    else
                    {
                        dStrikePrice = Convert.ToDouble(strStrikePrice) * 100;
                    }

                    strStrikePrice = dStrikePrice.ToString();
                }
            }

            // Builds the dictionaries if this page instance has none yet. The null checks inside
            // mean a second call in the same request keeps the existing values.
            InitContractInfoItems();

            DataSet dsData = Scrip.GetContractInfoData(SessionManager.GetLoggedinUser.UserInfo.OMConString, exchangeID.ToString(),
                strSymbol, strExpiryDate, strInstrumentName, strStrikePrice, strOptionType);

            // Span margin is queried before the contract row is checked, but its result is read
            // only when a contract row exists.
            DataSet objDSMarginInfo = Reports.GetSpanMargin(SessionManager.GetLoggedinUser.UserInfo.OMConString, exchangeID.ToString(), strScripTokenID, false);

            // Only the first table's first row is read. With zero rows, every contract value is
            // blanked, margin values are left as they were, and the page still renders.
            if (dsData.Tables[0] != null)
            {
                DataTable dtData = dsData.Tables[0];
                if (dtData.Rows.Count == 0)
                {
                    ClearContractInfoValues();
                }
                else
                {
                    DataRow drData = dtData.Rows[0];
                    contractInfo["tdContractName"].Value = drData["sSecurityDesc"].ToString();
                    contractInfo["tdMarketLot"].Value = drData["nRegularLot"].ToString();

                    // A blank price tick leaves tdPriceTick with its current value.
                    if (drData["nPriceTick"].ToString().Length > 0)
                    {
                        // For a listed exchange, a tick of 25 with nDecimalLocator 10000 shows
                        // "0.0025". Elsewhere, a tick of 5 is divided by 100 and shows "0.05".
                        // int.Parse throws when nDecimalLocator is blank for a listed exchange.
                        if (Array.IndexOf(arrDecimalLocatorExchangeIds, exchangeID) >= 0)
                        {
                            int nDecimalLocator = int.Parse(drData["nDecimalLocator"].ToString());
                            contractInfo["tdPriceTick"].Value = (Convert.ToDouble(drData["nPriceTick"]) / nDecimalLocator).ToString("0.0000");
                        }
                        else
                        {
                            contractInfo["tdPriceTick"].Value = (Convert.ToDouble(drData["nPriceTick"]) / 100).ToString("0.00");
                        }
                    }

                    // Maturity is blank for both CME segments. For MCX_SX only FUTCOM and OPTFUT
                    // show it. Elsewhere it shows when nIssueMaturityDate is non-blank and
                    // non-zero. The same three-way rule is repeated for Ex. Date and Contract End
                    // Date, so a segment change has to be made in all three places.
                    if (strMarketSegmentID == ((int)MarketSegmentId.CME_FUT).ToString() ||
                        strMarketSegmentID == ((int)MarketSegmentId.CME_SPOT).ToString())
                    {
                        contractInfo["tdMaturity"].Value = string.Empty;
                    }
                    else if (strMarketSegmentID == ((int)MarketSegmentId.MCX_SX).ToString())
                    {
                        if (strInstrumentName != "FUTCOM" && strInstrumentName != "OPTFUT")
                        {
                            contractInfo["tdMaturity"].Value = string.Empty;
                        }
                        else
                        {
                            if (CommonMethods.CheckNonBlankNonZero(drData["nIssueMaturityDate"].ToString()))
                            {
                                contractInfo["tdMaturity"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nIssueMaturityDate"].ToString().Trim()), "ddMMMyyyy");
                            }
                            else
                            {
                                contractInfo["tdMaturity"].Value = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        if (CommonMethods.CheckNonBlankNonZero(drData["nIssueMaturityDate"].ToString()))
                        {
                            contractInfo["tdMaturity"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nIssueMaturityDate"].ToString().Trim()), "ddMMMyyyy");
                        }
                        else
                        {
                            contractInfo["tdMaturity"].Value = string.Empty;
                        }
                    }

                    contractInfo["tdULAsset"].Value = drData["sAssetName"].ToString().Trim();

                    // IP date comes from nIssuePDate and has no segment or exchange exception.
                    if (CommonMethods.CheckNonBlankNonZero(drData["nIssuePDate"].ToString()))
                    {
                        contractInfo["tdIPDate"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nIssuePDate"].ToString().Trim()), "ddMMMyyyy");
                    }
                    else
                    {
                        contractInfo["tdIPDate"].Value = string.Empty;
                    }

                    if (strMarketSegmentID == ((int)MarketSegmentId.CME_FUT).ToString() ||
                        strMarketSegmentID == ((int)MarketSegmentId.CME_SPOT).ToString())
                    {
                        contractInfo["tdExDate"].Value = string.Empty;
                    }
                    else if (strMarketSegmentID == ((int)MarketSegmentId.MCX_SX).ToString())
                    {
                        if (strInstrumentName != "FUTCOM" && strInstrumentName != "OPTFUT")
                        {
                            contractInfo["tdExDate"].Value = string.Empty;
                        }
                        else
                        {
                            if (CommonMethods.CheckNonBlankNonZero(drData["nExpiryDate"].ToString()))
                            {
                                contractInfo["tdExDate"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nExpiryDate"].ToString().Trim()), "ddMMMyyyy");
                            }
                            else
                            {
                                contractInfo["tdExDate"].Value = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        if (CommonMethods.CheckNonBlankNonZero(drData["nExpiryDate"].ToString()))
                        {
                            contractInfo["tdExDate"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nExpiryDate"].ToString().Trim()), "ddMMMyyyy");
                        }
                        else
                        {
                            contractInfo["tdExDate"].Value = string.Empty;
                        }
                    }

                    // The comparison is on text, so only an exact "0" factor drops the prefix. A
                    // factor of 10 with unit GMS shows "10 GMS", while a factor of "0" shows only
                    // the unit.
                    if (!drData["nPriceQuotFactor"].ToString().Trim().Equals("0"))
                    {
                        contractInfo["tdPriceQuote"].Value = drData["nPriceQuotFactor"].ToString().Trim() + " " + drData["sPriceQuotUnit"].ToString();
                    }
                    else
                    {
                        contractInfo["tdPriceQuote"].Value = drData["sPriceQuotUnit"].ToString();
                    }

                    int nMarginTypeIndicator;
                    // Indicator 1 shows the multiplier as a percentage, so "12" becomes "12%".
                    // Indicator 2 divides it by 100, so "1250" becomes "12.50". Any other or blank
                    // indicator leaves tdMargin unchanged, and a non-numeric indicator throws in
                    // Convert.ToInt32.
                    if (drData["nMarginTypeIndicator"] != null && !drData["nMarginTypeIndicator"].ToString().Trim().Equals(string.Empty))
                    {
                        nMarginTypeIndicator = Convert.ToInt32(drData["nMarginTypeIndicator"].ToString().Trim());
                        if (nMarginTypeIndicator == 1)
                        {
                            if (drData["nMarginMultiplier"].ToString().Trim() != "")
                            {
                                contractInfo["tdMargin"].Value = (drData["nMarginMultiplier"].ToString().Trim()) + "%";
                            }
                            else
                            {
                                contractInfo["tdMargin"].Value = "";
                            }
                        }
                        else if (nMarginTypeIndicator == 2)
                        {
                            contractInfo["tdMargin"].Value = (Convert.ToDouble(drData["nMarginMultiplier"].ToString().Trim()) / 100).ToString("0.00");
                        }
                    }

                    double exMultiplier;
                    // For CME the intrinsic value is divided by 10000, so 500000 shows "50.00",
                    // and a blank value leaves the field unchanged. Other exchanges show the raw
                    // column text.
                    if (exchangeID == (int)Exchange.CME)
                    {
                        if (drData["nIntrinsicValue"].ToString().Trim() != "")
                        {
                            exMultiplier = Convert.ToDouble(drData["nIntrinsicValue"].ToString().Trim()) / 10000;
                            contractInfo["tdExMultiplier"].Value = exMultiplier.ToString("0.00");
                        }
                    }
                    else
                    {
                        contractInfo["tdExMultiplier"].Value = drData["nIntrinsicValue"].ToString();
                    }

                    // The start date is suppressed for NCDEXSPOT even when the row has one.
                    if (CommonMethods.CheckNonBlankNonZero(drData["nIssueStartDate"].ToString()) && exchangeID != (int)Exchange.NCDEXSPOT)
                    {
                        contractInfo["tdConStDt"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nIssueStartDate"]), "ddMMMyyyy");
                    }
                    else
                    {
                        contractInfo["tdConStDt"].Value = string.Empty;
                    }

                    // The end date follows the maturity rule above and additionally excludes
                    // NCDEXSPOT.
                    if (strMarketSegmentID == ((int)MarketSegmentId.CME_FUT).ToString() ||
                        strMarketSegmentID == ((int)MarketSegmentId.CME_SPOT).ToString())
                    {
                        contractInfo["tdConEndDt"].Value = string.Empty;
                    }
                    else if (strMarketSegmentID == ((int)MarketSegmentId.MCX_SX).ToString())
                    {
                        if (strInstrumentName != "FUTCOM" && strInstrumentName != "OPTFUT")
                        {
                            contractInfo["tdConEndDt"].Value = string.Empty;
                        }
                        else
                        {
                            if (CommonMethods.CheckNonBlankNonZero(drData["nIssueMaturityDate"].ToString()) && exchangeID != (int)Exchange.NCDEXSPOT)
                            {
                                contractInfo["tdConEndDt"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nIssueMaturityDate"]), "ddMMMyyyy");
                            }
                            else
                            {
                                contractInfo["tdConEndDt"].Value = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        if (CommonMethods.CheckNonBlankNonZero(drData["nIssueMaturityDate"].ToString()) && exchangeID != (int)Exchange.NCDEXSPOT)
                        {
                            contractInfo["tdConEndDt"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nIssueMaturityDate"]), "ddMMMyyyy");
                        }
                        else
                        {
                            contractInfo["tdConEndDt"].Value = string.Empty;
                        }
                    }

                    // Tender start uses nExerciseStartDate, is excluded only for NCDEXSPOT, and
                    // has no segment rule.
                    if (CommonMethods.CheckNonBlankNonZero(drData["nExerciseStartDate"].ToString()) && exchangeID != (int)Exchange.NCDEXSPOT)
                    {
                        contractInfo["tdTenderStDt"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nExerciseStartDate"]), "ddMMMyyyy");
                    }
                    else
                    {
                        contractInfo["tdTenderStDt"].Value = string.Empty;
                    }

                    // For MCX_SX, tender end is limited to FUTCOM and OPTFUT. Elsewhere it shows
                    // when nExerciseEndDate is non-blank and non-zero and the exchange is not
                    // NCDEXSPOT, MCXSPOT or MCXAUCTION. Unlike the other end dates, the CME
                    // segments get no special case here.
                    if (strMarketSegmentID == ((int)MarketSegmentId.MCX_SX).ToString())
                    {
                        if (strInstrumentName != "FUTCOM" && strInstrumentName != "OPTFUT")
                        {
                            contractInfo["tdTenderEndDt"].Value = string.Empty;
                        }
                        else
                        {
                            if (CommonMethods.CheckNonBlankNonZero(drData["nExerciseEndDate"].ToString()) && exchangeID != (int)Exchange.NCDEXSPOT && exchangeID != (int)Exchange.MCXSPOT && exchangeID != (int)Exchange.MCXAUCTION)
                            {
                                contractInfo["tdTenderEndDt"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nExerciseEndDate"]), "ddMMMyyyy");
                            }
                            else
                            {
                                contractInfo["tdTenderEndDt"].Value = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        if (CommonMethods.CheckNonBlankNonZero(drData["nExerciseEndDate"].ToString()) && exchangeID != (int)Exchange.NCDEXSPOT && exchangeID != (int)Exchange.MCXSPOT && exchangeID != (int)Exchange.MCXAUCTION)
                        {
                            contractInfo["tdTenderEndDt"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nExerciseEndDate"]), "ddMMMyyyy");
                        }
                        else
                        {
                            contractInfo["tdTenderEndDt"].Value = string.Empty;
                        }
                    }

                    // Delivery start has no exchange exclusion. Delivery end below follows the
                    // same rule as tender end.
                    if (CommonMethods.CheckNonBlankNonZero(drData["nNoDeliveryStartDate"].ToString()))
                    {
                        contractInfo["tdDelStDt"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nNoDeliveryStartDate"]), "ddMMMyyyy");
                    }
                    else
                    {
                        contractInfo["tdDelStDt"].Value = string.Empty;
                    }

                    if (strMarketSegmentID == ((int)MarketSegmentId.MCX_SX).ToString())
                    {
                        if (strInstrumentName != "FUTCOM" && strInstrumentName != "OPTFUT")
                        {
                            contractInfo["tdDelEndDt"].Value = string.Empty;
                        }
                        else
                        {
                            if (CommonMethods.CheckNonBlankNonZero(drData["nNoDeliveryENdDate"].ToString()) && exchangeID != (int)Exchange.NCDEXSPOT && exchangeID != (int)Exchange.MCXSPOT && exchangeID != (int)Exchange.MCXAUCTION)
                            {
                                contractInfo["tdDelEndDt"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nNoDeliveryENdDate"]), "ddMMMyyyy");
                            }
                            else
                            {
                                contractInfo["tdDelEndDt"].Value = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        if (CommonMethods.CheckNonBlankNonZero(drData["nNoDeliveryENdDate"].ToString()) && exchangeID != (int)Exchange.NCDEXSPOT && exchangeID != (int)Exchange.MCXSPOT && exchangeID != (int)Exchange.MCXAUCTION)
                        {
                            contractInfo["tdDelEndDt"].Value = CommonMethods.FormatDate(Convert.ToDouble(drData["nNoDeliveryENdDate"]), "ddMMMyyyy");
                        }
                        else
                        {
                            contractInfo["tdDelEndDt"].Value = string.Empty;
                        }
                    }

                    // divDetails is shown only when a contract row was found. With no row, it
                    // keeps the state it has in markup.
                    divDetails.InnerText = strScripDesc;
                    divDetails.Visible = true;
                    strPageTitle = strPageTitle + " - " + strScripDesc;
                    // Lot unit, max order size and max order value are filled only for NSECM,
                    // BSECM and MSECM; every other exchange shows NA for all three.
                    // Columns.Contains guards against data sets without these columns, and a
                    // missing or empty value also shows NA.
                    switch (exchangeID)
                    {
                        case (int)Exchange.NSECM:
                        case (int)Exchange.BSECM:
                        case (int)Exchange.MSECM:
                            contractInfo["tdLotUnit"].Value = drData.Table.Columns.Contains("sQtyUnit") && !string.IsNullOrEmpty(drData["sQtyUnit"].ToString()) ? drData["sQtyUnit"].ToString() : CONST_STR_NA;
                            contractInfo["tdMaxOrderSize"].Value = drData.Table.Columns.Contains("nMaxSingleTransactionQty") && !string.IsNullOrEmpty(drData["nMaxSingleTransactionQty"].ToString()) ? drData["nMaxSingleTransactionQty"].ToString() : CONST_STR_NA;
                            // A max order value of exactly "-1" is shown as "Unlimited". Any other
                            // non-empty value is shown as returned.
                            contractInfo["tdMaxOrderValue"].Value = drData.Table.Columns.Contains("nMaxSingleTransactionValue") && !string.IsNullOrEmpty(drData["nMaxSingleTransactionValue"].ToString()) ? (drData["nMaxSingleTransactionValue"].ToString() != "-1" ? drData["nMaxSingleTransactionValue"].ToString() : "Unlimited") : CONST_STR_NA;
                            break;
                        default:
                            contractInfo["tdLotUnit"].Value = CONST_STR_NA;
                            contractInfo["tdMaxOrderSize"].Value = CONST_STR_NA;
                            contractInfo["tdMaxOrderValue"].Value = CONST_STR_NA;
                            break;
                    }


                    // The extra margin fields are touched only when the 711 status reads "ON".
                    // They are first reset to NA, then filled from the contract row for
                    // MCX_FO/MCX_SPOT (other long and short) or NCDEX_FO (six NCDEX figures). Any
                    // other segment keeps NA.
                    if (ConfigManager._711_ACTIVE_STATUS.Trim().Equals("ON"))
                    {
                        marginInfo["tdOLM"].Value = CONST_STR_NA;
                        marginInfo["tdOSM"].Value = CONST_STR_NA;
                        marginInfo["tdEM"].Value = CONST_STR_NA;
                        marginInfo["tdAPM"].Value = CONST_STR_NA;
                        marginInfo["tdASM"].Value = CONST_STR_NA;
                        marginInfo["tdSLCM"].Value = CONST_STR_NA;
                        marginInfo["tdALM"].Value = CONST_STR_NA;
                        marginInfo["tdSSCM"].Value = CONST_STR_NA;
                        int iSegment;

                        // The segment is derived again from the names, using the instrument after
                        // the SPOT-to-COM change, rather than taken from strMarketSegmentID.
                        iSegment = CommonMethods.GetMarketSegmentID(strExchangeName, strInstrumentName);

                        switch (iSegment)
                        {
                            case (int)MarketSegmentId.MCX_FO:
                            case (int)MarketSegmentId.MCX_SPOT:
                                // A value that is -1 or non-numeric keeps NA. Any other value
                                // becomes a two-decimal percentage, so "2.5" shows "2.50 %".
                                if (CheckForNonMinusOne(drData["nOtherLongMargin"].ToString()))
                                {
                                    marginInfo["tdOLM"].Value = FormatToPercentage(drData["nOtherLongMargin"].ToString());
                                }

                                if (CheckForNonMinusOne(drData["nOtherShortMargin"].ToString()))
                                {
                                    marginInfo["tdOSM"].Value = FormatToPercentage(drData["nOtherShortMargin"].ToString());
                                }
                                break;
                            case (int)MarketSegmentId.NCDEX_FO:
                                if (CheckForNonMinusOne(drData["nExposureMarginAdditional"].ToString()))
                                {
                                    marginInfo["tdEM"].Value = FormatToPercentage(drData["nExposureMarginAdditional"].ToString());
                                }

                                if (CheckForNonMinusOne(drData["nPreExpiryMargin"].ToString()))
                                {
                                    marginInfo["tdAPM"].Value = FormatToPercentage(drData["nPreExpiryMargin"].ToString());
                                }

                                if (CheckForNonMinusOne(drData["nAdditionalShortMargin"].ToString()))
                                {
                                    marginInfo["tdASM"].Value = FormatToPercentage(drData["nAdditionalShortMargin"].ToString());
                                }

                                if (CheckForNonMinusOne(drData["nSpecialCashLongMargin"].ToString()))
                                {
                                    marginInfo["tdSLCM"].Value = FormatToPercentage(drData["nSpecialCashLongMargin"].ToString());
                                }

                                if (CheckForNonMinusOne(drData["nAdditionalLongMargin"].ToString()))
                                {
                                    marginInfo["tdALM"].Value = FormatToPercentage(drData["nAdditionalLongMargin"].ToString());
                                }

                                if (CheckForNonMinusOne(drData["nSpecialCashShortMargin"].ToString()))
                                {
                                    marginInfo["tdSSCM"].Value = FormatToPercentage(drData["nSpecialCashShortMargin"].ToString());
                                }
                                break;
                            default:
                                break;
                        }

                    }

                    // With no tables, all four span figures show NA. With a table but no rows,
                    // they show empty. Otherwise the first row's four named columns are shown as
                    // returned.
                    if (objDSMarginInfo.Tables.Count > 0)
                    {
                        if (objDSMarginInfo.Tables[0] != null)
                        {
                            DataTable dtMarginInfo = objDSMarginInfo.Tables[0];
                            if (dtMarginInfo.Rows.Count > 0)
                            {
                                DataRow drMarginInfo = dtMarginInfo.Rows[0];
                                marginInfo["tdILM"].Value = drMarginInfo["Initial Margin Long"].ToString();
                                marginInfo["tdISM"].Value = drMarginInfo["Initial Margin Short"].ToString();
                                marginInfo["tdApLM"].Value = drMarginInfo["Total Margin Long"].ToString();
                                marginInfo["tdApSM"].Value = drMarginInfo["Total Margin Short"].ToString();
                            }
                            else
                            {
                                marginInfo["tdILM"].Value = string.Empty;
                                marginInfo["tdISM"].Value = string.Empty;
                                marginInfo["tdApLM"].Value = string.Empty;
                                marginInfo["tdApSM"].Value = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        marginInfo["tdILM"].Value = CONST_STR_NA;
                        marginInfo["tdISM"].Value = CONST_STR_NA;
                        marginInfo["tdApLM"].Value = CONST_STR_NA;
                        marginInfo["tdApSM"].Value = CONST_STR_NA;
                    }

                }
            }
            // Rendering runs whether or not a contract row was found, but not when an exception
            // occurs earlier in this method.
            DisplayInfo();
        }
        catch (Exception ex)
        {

            lblErrMsg.Text = MsgManager.GetMsgCodeValue("CI1");
            ErrorLog.WriteLog("ContractInfo.aspx", "PopulateContractInfo()", bIncludeStackTrace, ex);
        }
    }

    /// <summary>
    /// Tablet requests use the HTML-string renderer, and all others, mobile included, use the table
    /// renderer. In both paths the margin section is built before the contract section.
    /// </summary>
    private void DisplayInfo()
    {
        if (IsTabletRequest)
        {
            TabletDisplayInfo(InfoType.MarginInfo);
            TabletDisplayInfo(InfoType.ContractInfo);
        }
        else
        {
            DisplayInfo(InfoType.MarginInfo);
            DisplayInfo(InfoType.ContractInfo);
        }
    }

    /// <summary>
    /// Appends rows to the chosen server table in dictionary order. A header item gets its own
    /// full-width row and restarts the item count. Every other item adds a label cell and a value
    /// cell. Exceptions are logged only, leaving any rows already added in place.
    /// </summary>
    private void DisplayInfo(InfoType infoType)
    {
        try
        {
            TableRow tr = null;
            TableCell tc = null;
            FTWebLiteral ftLiteral = null;
            Table tbl = null;
            Dictionary<string, ContractInfoItem> contractInfoList = null;
            int itemInRow = 0;
            int totalRows = 0;
            switch (infoType)
            {
                case InfoType.ContractInfo:
                    tbl = tblContractInfoContent;
                    tbl.Style.Add("width", "100%");
                    contractInfoList = contractInfo;
                    break;
                case InfoType.MarginInfo:
                    tbl = tblMarginInfoContent;
                    tbl.Style.Add("width", "100%");
                    contractInfoList = marginInfo;
                    break;
            }

            if (contractInfoList != null)
            {
                foreach (ContractInfoItem ci in contractInfoList.Values)
                {
                    if (ci.Header)
                    {
                        tr = new TableRow();
                        tbl.Rows.Add(tr);
                        tc = new TableCell();
                        tr.Cells.Add(tc);
                        // Each item uses two cells, so a header spans columns * 2; with the
                        // default of 2 columns, that is 4 cells.
                        tc.ColumnSpan = columns * 2;
                        tc.CssClass = "fs12 tc3";

                        ftLiteral = new FTWebLiteral();
                        ftLiteral.Text = ci.Label;
                        tc.Controls.Add(ftLiteral);
                        itemInRow = 0;
                    }
                    else
                    {

                        // itemInRow counts items since the last header or full-line item.
                        itemInRow++;
                        if (!IsMobileRequest)
                        {
                            // A new row opens when the count starts a group of `columns`. With 2
                            // columns, items 1, 3 and 5 open rows; with 4 columns, items 1, 5 and
                            // 9; with 3 columns the odd test gives items 1, 4 and 7. A FullLine
                            // item always opens a row and resets the count, so the item after it
                            // opens another.
                            if ((columns % 2 == 0 && itemInRow % columns == 1) || 
                                (columns % 2 == 1 && (itemInRow - 1) % columns == 0) ||
                                ci.FullLine)
                            {
                                tr = new TableRow();
                                tbl.Rows.Add(tr);
                                totalRows ++;
                                if (ci.FullLine)
                                {
                                    itemInRow = 0;
                                }
                            }

                            // Row style alternates by the count of item rows, ignoring header
                            // rows. The first item row gets "col_1_2", the second "col_1_2 last",
                            // and so on. The class is assigned again for each item added to the
                            // same row, with the same result.
                            if (totalRows % 2 == 0)
                            {
                                tr.CssClass = "col_1_2 last";
                            }
                            else
                            {
                                tr.CssClass = "col_1_2";
                            }
                            tc = new TableCell();
                            tc.CssClass = "fs12 tc3";
                            tr.Cells.Add(tc);

                            ftLiteral = new FTWebLiteral();
                            ftLiteral.Text = ci.Label;
                            tc.Controls.Add(ftLiteral);

                            tc = new TableCell();
                            tr.Cells.Add(tc);

                            tc.Text = ci.Value;
                        }
                        else
                        {
                            // Mobile ignores columns. Every item gets its own row, with a
                            // full-width label cell followed by the value cell.
                            tr = new TableRow();
                            tbl.Rows.Add(tr);
                            totalRows++;
                            tr.CssClass = "bc6";

                            tc = new TableCell();
                            tc.Style.Add("width", "100%");
                            tr.Cells.Add(tc);

                            ftLiteral = new FTWebLiteral();
                            ftLiteral.Text = ci.Label;

                            tc.CssClass = "fs12 tc3";
                            tc.Controls.Add(ftLiteral);

                            tc = new TableCell();
                            tr.Cells.Add(tc);

                            tc.Text = ci.Value;

                        }
                    }
                }
            }

        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("ContractInfo.aspx", "DisplayInfo()", bIncludeStackTrace, ex);
        }
    }

    /// <summary>
    /// Builds each section as HTML text rather than server rows. Each header closes the previous
    /// section div, if one is open, and opens a new full-width div with an h2 title. Items are
    /// appended as div elements. Any exception is logged only.
    /// </summary>
    private void TabletDisplayInfo(InfoType infoType)
    {
        try
        {

            Dictionary<string, ContractInfoItem> contractInfoList = null;
            int itemInRow = 0;
            int totalRows = 0;
            // first tracks whether a section div has been opened. A closing tag is written only
            // after one has opened, plus once more after the loop.
            bool first = true;

            switch (infoType)
            {
                case InfoType.ContractInfo:
                    ci.InnerHtml = "";
                    contractInfoList = contractInfo;
                    // Items enumerated before the first header are appended before any section div
                    // opens, so they sit outside every section wrapper.
                    foreach (ContractInfoItem cItem in contractInfoList.Values)
                    {
                        if (cItem.Header)
                        {
                            if (!first)
                            {
                                ci.InnerHtml = ci.InnerHtml + "</div>";
                            }
                            first = false;
                            ci.InnerHtml = ci.InnerHtml + "<div style='float:left; width: 100%;'>";
                            ci.InnerHtml = ci.InnerHtml + "<h2>" + cItem.Label + "</h2>";
                            itemInRow = 0;
                        }
                        else
                        {
                            itemInRow++;
                            if ((columns % 2 == 0 && itemInRow % columns == 1) ||
                                (columns % 2 == 1 && itemInRow % columns == 0) ||
                                cItem.FullLine)
                            {
                                totalRows++;
                                if (cItem.FullLine)
                                {
                                    itemInRow = 0;
                                }
                            }

                            // The class depends only on the parity of itemInRow. Items 1 and 2
                            // after a header get "col_1_2" and then "col_1_2 last". A FullLine
                            // item resets itemInRow to 0 before this test, so it gets "col_1_2
                            // last" and the next item starts again at "col_1_2".
                            if (itemInRow % 2 == 0)
                            {
                                ci.InnerHtml = ci.InnerHtml + "<div class='col_1_2 last'>" + cItem.Label + " " + cItem.Value + "</div>";
                            }
                            else
                            {
                                ci.InnerHtml = ci.InnerHtml + "<div class='col_1_2'>" + cItem.Label + " " + cItem.Value + "</div>";
                            }
                        }
                    }
                    if (!first)
                    {
                        ci.InnerHtml = ci.InnerHtml + "</div>";
                    }
                    break;
                case InfoType.MarginInfo:
                    // The margin branch follows the same steps as the contract branch but writes
                    // into mi and reads marginInfo.
                    mi.InnerHtml = "";
                    contractInfoList = marginInfo;
                    foreach (ContractInfoItem cItem in contractInfoList.Values)
                    {
                        if (cItem.Header)
                        {
                            if (!first)
                            {
                                mi.InnerHtml = mi.InnerHtml + "</div>";
                            }
                            first = false;
                            mi.InnerHtml = mi.InnerHtml + "<div style='float:left; width: 100%;'>";
                            mi.InnerHtml = mi.InnerHtml + "<h2>" + cItem.Label + "</h2>";
                            itemInRow = 0;
                        }
                        else
                        {
                            itemInRow++;
                            if ((columns % 2 == 0 && itemInRow % columns == 1) ||
                                (columns % 2 == 1 && itemInRow % columns == 0) ||
                                cItem.FullLine)
                            {
                                totalRows++;
                                if (cItem.FullLine)
                                {
                                    itemInRow = 0;
                                }
                            }

                            if (itemInRow % 2 == 0)
                            {
                                mi.InnerHtml = mi.InnerHtml + "<div class='col_1_2 last'>" + cItem.Label + " " + cItem.Value + "</div>";
                            }
                            else
                            {
                                mi.InnerHtml = mi.InnerHtml + "<div class='col_1_2'>" + cItem.Label + " " + cItem.Value + "</div>";
                            }
                        }
                    }
                    if (!first)
                    {
                        mi.InnerHtml = mi.InnerHtml + "</div>";
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("ContractInfo.aspx", "DisplayInfo()", bIncludeStackTrace, ex);
        }
    }

    /// <summary>
    /// Builds strExAllowed for the lookup from the user's allowed exchanges. With Module=OE it
    /// starts from the order-entry login list, and with no Module value from the exchanges-allowed
    /// list. Any other Module value leaves the starting text in place, which is empty on a fresh
    /// page instance. Each "EXCH:instruments" entry is then rebuilt to keep a fixed set of
    /// instruments joined by '$'. For example, "NSE:FUTIDX,OPTSTK,EQ|BSE:EQ|NCDEX:SPOT" becomes
    /// "NSE:FUTIDX$OPTSTK|NCDEX:SPOT".
    /// </summary>
    private void SetAllowedExchange()
    {
        try
        {
            if (objUser == null)
            {
                objUser = SessionManager.GetLoggedinUser;
            }

            // Request["Module"] searches the query string, form, cookies and server variables, but
            // the OE test reads only the query string.
            if (Request["Module"] != null)
            {
                if (Request.QueryString["Module"] == "OE")
                {
                    strExAllowed = CommonMethods.AllowedExchInstForOE(true, true, true, true, objUser.LoginAllowed);
                }
            }
            else
                strExAllowed = CommonMethods.AllowedExchInst(true, true, true, true, objUser.ExchangesAllowed);

            string[] strExch;
            string strInst = "";
            strExch = strExAllowed.Split('|');
            strExAllowed = "";
            if (strExch.Length > 0)
            {
                for (int i = 0; i < strExch.Length; i++)
                {
                    // An entry for one of the listed exchanges must contain ':'. Without it,
                    // strExIns[1] throws, the catch logs the error, and strExAllowed keeps only
                    // the entries built so far. Exchanges not listed below are dropped without
                    // reading strExIns[1].
                    string[] strExIns = strExch[i].Split(':');
                    strInst = "";

                    if (strExIns[0] == "NSE")
                    {
                        // Contains is a substring test on the whole instrument list, so the order
                        // and separators of the list do not matter.
                        if (strExIns[1].Contains("FUTIDX"))
                        {
                            strInst += "FUTIDX$";
                        }
                        if (strExIns[1].Contains("FUTIVX"))
                        {
                            strInst += "FUTIVX$";
                        }
                        if (strExIns[1].Contains("FUTSTK"))
                        {
                            strInst += "FUTSTK$";
                        }
                        if (strExIns[1].Contains("OPTIDX"))
                        {
                            strInst += "OPTIDX$";
                        }
                        if (strExIns[1].Contains("OPTSTK"))
                        {
                            strInst += "OPTSTK$";
                        }

                        // An exchange with none of its kept instruments adds nothing and so
                        // vanishes from the result. Otherwise the trailing '$' is trimmed and the
                        // entry ends with '|'.
                        if (strInst.EndsWith("$"))
                        {
                            strExAllowed += strExIns[0] + ":" + strInst.Substring(0, strInst.Length - 1) + "|";
                        }
                    }
                    else if (strExIns[0] == "BSE")
                    {
                        if (strExIns[1].Contains("FUTIDX"))
                        {
                            strInst += "FUTIDX$";
                        }
                        if (strExIns[1].Contains("FUTSTK"))
                        {
                            strInst += "FUTSTK$";
                        }
                        if (strExIns[1].Contains("OPTIDX"))
                        {
                            strInst += "OPTIDX$";
                        }
                        if (strExIns[1].Contains("OPTSTK"))
                        {
                            strInst += "OPTSTK$";
                        }

                        if (strInst.EndsWith("$"))
                        {
                            strExAllowed += strExIns[0] + ":" + strInst.Substring(0, strInst.Length - 1) + "|";
                        }
                    }
                    else if (strExIns[0] == "MCX")
                    {
                        if (strExIns[1].Contains("FUTCOM"))
                        {
                            strInst += "FUTCOM$";
                        }
                        if (strExIns[1].Contains("OPTFUT"))
                        {
                            strInst += "OPTFUT$";
                        }
                        if (strExIns[1].Contains("SPOT"))
                        {
                            strInst += "SPOT$";
                        }
                        if (strExIns[1].Contains("AUCBI"))
                        {
                            strInst += "AUCBI$";
                        }
                        if (strExIns[1].Contains("AUCTBI"))
                        {
                            strInst += "AUCTBI$";
                        }
                        if (strExIns[1].Contains("AUCTSO"))
                        {
                            strInst += "AUCTSO$";
                        }

                        if (strInst.EndsWith("$"))
                        {
                            strExAllowed += strExIns[0] + ":" + strInst.Substring(0, strInst.Length - 1) + "|";
                        }
                    }
                    else if (strExIns[0] == "NCDEX")
                    {
                        if (strExIns[1].Contains("FUTCOM"))
                        {
                            strInst += "FUTCOM$";
                        }
                        if (strExIns[1].Contains("COMDTY"))
                        {
                            strInst += "COMDTY$";
                        }
                        if (strExIns[1].Contains("SPOT"))
                        {
                            strInst += "SPOT$";
                        }

                        if (strInst.EndsWith("$"))
                        {
                            strExAllowed += strExIns[0] + ":" + strInst.Substring(0, strInst.Length - 1) + "|";
                        }
                    }
                    else if (strExIns[0] == "MSE")
                    {
                        if (strExIns[1].Contains("FUTCUR"))
                        {
                            strInst += "FUTCUR$";
                        }
                        if (strExIns[1].Contains("FUTIRF"))
                        {
                            strInst += "FUTIRF$";
                        }
                        if (strExIns[1].Contains("OPTCUR"))
                        {
                            strInst += "OPTCUR$";
                        }
                        // CUR is matched as an exact comma-separated item because a substring test
                        // would also be true for FUTCUR or OPTCUR. So "FUTCUR,OPTCUR" adds no CUR
                        // entry, while "CUR,FUTCUR" does.
                        if (Array.IndexOf(strExIns[1].Split(','), "CUR") >= 0)
                        {
                            strInst += "CUR$";
                        }
                        if (strExIns[1].Contains("FUTIDX"))
                        {
                            strInst += "FUTIDX$";
                        }
                        if (strExIns[1].Contains("FUTSTK"))
                        {
                            strInst += "FUTSTK$";
                        }
                        if (strExIns[1].Contains("OPTIDX"))
                        {
                            strInst += "OPTIDX$";
                        }
                        if (strExIns[1].Contains("OPTSTK"))
                        {
                            strInst += "OPTSTK$";
                        }

                        if (strInst.EndsWith("$"))
                        {
                            strExAllowed += strExIns[0] + ":" + strInst.Substring(0, strInst.Length - 1) + "|";
                        }
                    }
                    else if (strExIns[0] == "NSECDS")
                    {
                        if (strExIns[1].Contains("FUTCUR"))
                        {
                            strInst += "FUTCUR$";
                        }
                        if (strExIns[1].Contains("FUTIRD"))
                        {
                            strInst += "FUTIRD$";
                        }
                        if (strExIns[1].Contains("FUTIRT"))
                        {
                            strInst += "FUTIRT$";
                        }
                        if (strExIns[1].Contains("FUTIRC"))
                        {
                            strInst += "FUTIRC$";
                        }
                        if (strExIns[1].Contains("INDEX"))
                        {
                            strInst += "INDEX$";
                        }
                        if (strExIns[1].Contains("UNDCUR"))
                        {
                            strInst += "UNDCUR$";
                        }
                        if (strExIns[1].Contains("UNDIRD"))
                        {
                            strInst += "UNDIRD$";
                        }
                        if (strExIns[1].Contains("UNDIRT"))
                        {
                            strInst += "UNDIRT$";
                        }

                        if (strInst.EndsWith("$"))
                        {
                            strExAllowed += strExIns[0] + ":" + strInst.Substring(0, strInst.Length - 1) + "|";
                        }
                    }
                }

                // Removes the final '|'. An empty result stays empty.
                if (strExAllowed.Length > 0)
                {
                    if (strExAllowed.EndsWith("|"))
                    {
                        strExAllowed = strExAllowed.Substring(0, strExAllowed.Length - 1);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateDataonPageLoad", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Creates both dictionaries once per page instance. Entries are only ever added, never
    /// removed, and the renderers show them in the order they enumerate, which follows these Add
    /// calls. Keys must match those used in PopulateContractInfo, and a repeated key would make Add
    /// throw ArgumentException.
    /// </summary>
    private void InitContractInfoItems()
    {
        if (contractInfo == null)
        {
            contractInfo = new Dictionary<string, ContractInfoItem>();

            ContractInfoItem ci = new ContractInfoItem("Contract Name");
            ci.Bold = true;
            // FullLine makes the table renderer give Contract Name a row of its own. The item
            // after it also starts a new row.
            ci.FullLine = true;
            contractInfo.Add("tdContractName", ci);
            ci = new ContractInfoItem("Market Lot:");
            contractInfo.Add("tdMarketLot", ci);
            ci = new ContractInfoItem("Price Tick (Rs.):");
            contractInfo.Add("tdPriceTick", ci);
            ci = new ContractInfoItem("Maturity:");
            contractInfo.Add("tdMaturity", ci);
            ci = new ContractInfoItem("U/L Asset:");
            contractInfo.Add("tdULAsset", ci);
            ci = new ContractInfoItem("IP Date:");
            contractInfo.Add("tdIPDate", ci);
            ci = new ContractInfoItem("Ex. Date:");
            contractInfo.Add("tdExDate", ci);
            ci = new ContractInfoItem("Price Quote:");
            contractInfo.Add("tdPriceQuote", ci);
            ci = new ContractInfoItem("Margin %:");
            contractInfo.Add("tdMargin", ci);
            ci = new ContractInfoItem("Ex. Multiplier:");
            contractInfo.Add("tdExMultiplier", ci);
            ci = new ContractInfoItem("Lot Unit:");
            contractInfo.Add("tdLotUnit", ci);
            ci = new ContractInfoItem("Max Order Size:");
            contractInfo.Add("tdMaxOrderSize", ci);
            ci = new ContractInfoItem("Max Order Value:");
            contractInfo.Add("tdMaxOrderValue", ci);
            // This key is the label text itself, unlike the td... keys, and PopulateContractInfo
            // never writes to it.
            ci = new ContractInfoItem("Contract Dates:", true);
            contractInfo.Add("Contract Dates:", ci);
            ci = new ContractInfoItem("Contract Start Date:");
            contractInfo.Add("tdConStDt", ci);
            ci = new ContractInfoItem("Contract End Date:");
            contractInfo.Add("tdConEndDt", ci);
            ci = new ContractInfoItem("Tender Start Date:");
            contractInfo.Add("tdTenderStDt", ci);
            ci = new ContractInfoItem("Tender End Date:");
            contractInfo.Add("tdTenderEndDt", ci);
            ci = new ContractInfoItem("Del Start Date:");
            contractInfo.Add("tdDelStDt", ci);
            ci = new ContractInfoItem("Del End Date:");
            contractInfo.Add("tdDelEndDt", ci);
        }

        if (marginInfo == null)
        {
            marginInfo = new Dictionary<string, ContractInfoItem>();
            ContractInfoItem ci = new ContractInfoItem("Other Exchange Margin", true);
            marginInfo.Add("OtherExchangeMargin", ci);
            ci = new ContractInfoItem("Other Long Margin :");
            marginInfo.Add("tdOLM", ci);
            ci = new ContractInfoItem("Initial Long Margin :");
            marginInfo.Add("tdILM", ci);
            ci = new ContractInfoItem("Other Short Margin :");
            marginInfo.Add("tdOSM", ci);
            ci = new ContractInfoItem("Initial Short Margin :");
            marginInfo.Add("tdISM", ci);
            ci = new ContractInfoItem("NCDEX Margin", true);
            marginInfo.Add("NCDEXMargin", ci);
            ci = new ContractInfoItem("Exposure Margin :");
            marginInfo.Add("tdEM", ci);
            ci = new ContractInfoItem("Additional PreExpiry Margin :");
            marginInfo.Add("tdAPM", ci);
            ci = new ContractInfoItem("Additional Short Margin :");
            marginInfo.Add("tdASM", ci);
            ci = new ContractInfoItem("Special Long Cash Margin :");
            marginInfo.Add("tdSLCM", ci);
            ci = new ContractInfoItem("Additional Long Margin :");
            marginInfo.Add("tdALM", ci);
            ci = new ContractInfoItem("Special Short Cash Margin :");
            marginInfo.Add("tdSSCM", ci);
            ci = new ContractInfoItem("Final Applicable Margin", true);
            marginInfo.Add("FinalApplicableMargin", ci);
            ci = new ContractInfoItem("Applicable Long Margin :");
            marginInfo.Add("tdApLM", ci);
            ci = new ContractInfoItem("Applicable Short Margin :");
            marginInfo.Add("tdApSM", ci);
        }
    }

    /// <summary>
    /// Returns the number with two decimals and " %", so "12.5" becomes "12.50 %". Null, blank or
    /// non-numeric input returns an empty string, because the catch absorbs the Trim or parse
    /// failure.
    /// </summary>
    private string FormatToPercentage(string strUnmodified)
    {
        string strModified = string.Empty;
        try
        {
            if (strUnmodified.Trim().Length > 0)
            {
                strModified = (Convert.ToDouble(strUnmodified).ToString("0.00")) + " %";
            }
        }
        catch
        {
            strModified = string.Empty;
        }
        return strModified;
    }

    private bool CheckForNonMinusOne(string strVerificationString)
    {
        bool blnRetVal = false;
        try
        {
            if (!(Convert.ToDouble(strVerificationString).ToString("0.00")).Equals("-1.00"))
            {
                blnRetVal = true;
            }
        }
        catch
        {
            blnRetVal = false;
        }
        return blnRetVal;
    }

    /// <summary>
    /// Blanks only the contract values; margin values and divDetails are left as they were. Does
    /// nothing when InitContractInfoItems has not run yet.
    /// </summary>
    private void ClearContractInfoValues()
    {
        if(contractInfo != null)
        {
            foreach(ContractInfoItem ci in contractInfo.Values)
            {
                ci.Value = string.Empty;
            }
        }
    }

}
