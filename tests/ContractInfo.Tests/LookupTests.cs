/*
 * Exercises the symbol lookup embedded in the contract page: searching, the exchange and
 * instrument lists, request parameters from other pages, and picking a result. Results pulls the
 * SelectScrip calls out of the listed rows. Tests feed those arguments to SiteClient.Pick, which
 * posts them as the lookup's hidden fields, so a pick follows the same path as a click in the
 * browser. Each user's allowed exchanges are checked through the CONST_EX_ALLOWED script constant,
 * which also changes with the module.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ContractInfo.Tests
{
    public class LookupTests
    {
        /// <summary>
        /// The arguments of SelectScrip of each listed result: scrip details, token, segment, lookup prefix.
        /// </summary>
        private static List<string[]> Results(string strHtml)
        {
            var lstResults = new List<string[]>();
            // The page is HTML-decoded first because the calls sit in attributes where quotes may
            // be encoded. The pattern needs exactly four single-quoted arguments separated by ",
            // ", so an argument that holds a quote would not match. Each match becomes [details,
            // token, segment, prefix].
            foreach (Match objMatch in Regex.Matches(WebUtility.HtmlDecode(strHtml), "SelectScrip\\('([^']*)', '([^']*)', '([^']*)', '([^']*)'\\)"))
            {
                lstResults.Add(new[] { objMatch.Groups[1].Value, objMatch.Groups[2].Value, objMatch.Groups[3].Value, objMatch.Groups[4].Value });
            }
            return lstResults;
        }

        [Fact]
        public async Task PickingASearchResultShowsThatContract()
        {
            var objSite = await SiteClient.SignedIn();
            // quoteSymbol on the URL runs the search on first load, and lowercase "nifty" still
            // finds both NIFTY contracts.
            string strHtml = await objSite.Get(SiteClient.Page + "?quoteSymbol=nifty");
            var lstResults = Results(strHtml);
            // Find returns null when no result has token 35001, and the Pick call below would then
            // throw.
            string[] arrFuture = lstResults.Find(arrResult => arrResult[1] == "35001");

            strHtml = await objSite.Pick(strHtml, arrFuture[0], arrFuture[1], arrFuture[2], "13-Dec-2026");

            Assert.Equal(2, lstResults.Count);
            Assert.Equal(Scrips.NiftyFuture, arrFuture[0]);
            // The fourth argument is the lookup control's id prefix, matching the LookupUC_ ids in
            // the page.
            Assert.Equal("LookupUC_", arrFuture[3]);
            Assert.Equal("NSE FUTIDX NIFTY 30DEC2026", SiteClient.Text(strHtml, "divDetails", "</div>"));
            Assert.Contains("Contract Name M NIFTY 30DEC2026 FUT", SiteClient.Text(strHtml, "tblContractInfoContent"));
            // After the pick, the page renders the chosen token and segment into its own hidden
            // inputs.
            Assert.Contains("<input name=\"hidSelToken\" id=\"hidSelToken\" type=\"hidden\" value=\"35001\" />", strHtml);
            Assert.Contains("<input name=\"hidSelSegId\" id=\"hidSelSegId\" type=\"hidden\" value=\"2\" />", strHtml);
        }

        [Fact]
        public async Task ListsAreFilledAndKeptToEachUsersAllowedExchanges()
        {
            var objTrader1 = await SiteClient.SignedIn("trader1");
            var objTrader2 = await SiteClient.SignedIn("trader2");

            string strTrader1 = await objTrader1.Get(SiteClient.Page);
            string strOrderEntry = await objTrader1.Get(SiteClient.Page + "?Module=OE");
            string strTrader2 = await objTrader2.Get(SiteClient.Page);

            // The constant lists exchange:instrument groups joined by '|', with the instruments of
            // one exchange joined by '$'.
            Assert.Contains("CONST_EX_ALLOWED = 'MCX:FUTCOM$OPTFUT|NSE:FUTIDX$FUTSTK$OPTIDX$OPTSTK|NSECDS:FUTCUR';", strTrader1);
            // Module=OE narrows the same user's list to its NSE group.
            Assert.Contains("CONST_EX_ALLOWED = 'NSE:FUTIDX$FUTSTK$OPTIDX$OPTSTK';", strOrderEntry);
            Assert.Contains("CONST_EX_ALLOWED = 'MCX:FUTCOM$SPOT|NCDEX:FUTCOM';", strTrader2);
            // The market list starts with All, followed by the exchanges; Text joins the option
            // labels with single spaces.
            Assert.Equal("All BSE CME MCX MCXSX NCDEX NSE NSECDS", SiteClient.Text(strTrader1, "LookupUC_DDLMarket", "</select>"));
            Assert.Contains("FUTCOM FUTCUR FUTIDX OPTCUR OPTIDX", SiteClient.Text(strTrader1, "LookupUC_DDLInstrument", "</select>"));
            // The page calls the js/Lookup.js function that loads the instrument list for the
            // chosen market.
            Assert.Contains("LoadExchInstrument('LookupUC_DDLMarket', 'LookupUC_DDLInstrument');", strTrader1);
            Assert.Contains("function LoadExchInstrument(marketListId, instrumentListId)", await objTrader1.Get("js/Lookup.js"));
        }

        [Fact]
        public async Task TypedSymbolIsSearchedOnTheChosenExchangeAndNoMatchIsSaid()
        {
            var objSite = await SiteClient.SignedIn();
            string strHtml = await objSite.Get(SiteClient.Page);

            // Posting the market, the symbol and the search button's name runs the search; "usd"
            // on MCX finds only the USDINR option.
            string strUsdInr = await objSite.Post(SiteClient.Page, strHtml, new Dictionary<string, string>
                { { "LookupUC$DDLMarket", "MCX" }, { "LookupUC$txtSymbol", "usd" }, { "LookupUC$btnSearch", "Search" } });
            // The second search posts from the first result's page with an empty market, which
            // stands for All in the market list.
            string strNone = await objSite.Post(SiteClient.Page, strUsdInr, new Dictionary<string, string>
                { { "LookupUC$DDLMarket", "" }, { "LookupUC$txtSymbol", "zzz" }, { "LookupUC$btnSearch", "Search" } });

            var lstResults = Results(strUsdInr);
            Assert.Single(lstResults);
            // The listed details extend field 9 with expiry, strike and option type, so they
            // differ from the Scrips constant in that field only.
            Assert.Equal(Scrips.McxCurrencyOption.Replace("MCX OPTCUR USDINR", "MCX OPTCUR USDINR 27JAN2027 83.25 CE"), lstResults[0][0]);
            Assert.Empty(Results(strNone));
            // The message repeats the typed symbol in upper case.
            Assert.Contains("<span id=\"LookupUC_lblErrMsg\">No scrip found for ZZZ.</span>", strNone);
        }

        [Fact]
        public async Task TabletRequestReachesTheLookup()
        {
            var objSite = await SiteClient.SignedIn("trader1", SiteClient.Tablet);

            // The query carries a request description, a preset market and an error text that
            // contains < and >.
            string strHtml = await objSite.Get(SiteClient.Page + "?ReqPageId=OrderEntry&Desc=Buy%20GOLD&ReqMktSeg=MCX&LOGINALLOWEDERROR=Not%20allowed%20%3Cnow%3E");

            Assert.Contains("<span id=\"LookupUC_lblReqDetails\">Buy GOLD</span>", strHtml);
            Assert.Contains("<option selected=\"selected\" value=\"MCX\">MCX</option>", strHtml);
            // The error text arrives HTML-encoded, so it is shown as text and not as markup.
            Assert.Contains("<span id=\"LookupUC_lblErrMsg\">Not allowed &lt;now&gt;</span>", strHtml);
            Assert.Contains("<span id=\"PMUC_lblPageName\" class=\"selected\">SymbolLookup</span>", strHtml);
        }

        [Fact]
        public async Task PickedScripsAreMarkedAgainAfterAPostback()
        {
            var objSite = await SiteClient.SignedIn();
            string strHtml = await objSite.Get(SiteClient.Page + "?quoteSymbol=NIFTY");
            strHtml = await objSite.Pick(strHtml, Scrips.NiftyOption, "35002", "2");

            // An empty postback from the picked page must keep the pick.
            strHtml = await objSite.Post(SiteClient.Page, strHtml, new Dictionary<string, string>());

            // Captures the link text in the first cell of each row marked selected.
            var objMarked = Regex.Matches(strHtml, "<tr class=\"selected\">\\s*<td><a[^>]*>([^<]*)</a>");
            Assert.Single(objMarked);
            Assert.Equal("NSE OPTIDX NIFTY 30DEC2026 24500.00 CE", objMarked[0].Groups[1].Value);
        }

        [Fact]
        public async Task FirstLoadSetUpDecidesWhatTheLookupShows()
        {
            var objDesktop = await SiteClient.SignedIn("trader1");
            var objPhone = await SiteClient.SignedIn("trader1", SiteClient.Phone);

            string strDesktop = await objDesktop.Get(SiteClient.Page);
            string strPhone = await objPhone.Get(SiteClient.Page);

            // First load fills the trader assignment list for a desktop user.
            Assert.Equal("Kiran Mehta Ravi Kumar", SiteClient.Text(strDesktop, "LookupUC_DDLTraderAssignment", "</select>"));
            Assert.Contains("id=\"LookupUC_divExchange\"", strDesktop);
            Assert.Contains("id=\"LookupUC_divInstrument\"", strDesktop);
            // The phone layout leaves the trader section out entirely.
            Assert.DoesNotContain("LookupUC_divTrader", strPhone);
            // The base path reaches PopulateURL in js/Function.js through an inline script.
            Assert.Contains("<script language=javascript>PopulateURL('/Tablet/Default.aspx');</script>", strDesktop);
            Assert.Contains("function PopulateURL(basePath)", await objDesktop.Get("js/Function.js"));
        }
    }
}
