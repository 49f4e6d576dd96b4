/*
 * Drives the contract-information page over HTTP through SiteClient and checks the rendered HTML.
 * Scrips holds pipe-separated scrip details whose 1= and 2= values are the segment id and token
 * that other tests pass to Pick alongside them. Url puts a detail string into the SD query
 * parameter. Each test signs in with a fresh cookie session and requests one or more contracts. It
 * reads values back with SiteClient.Text and SiteClient.Cell, so the expected strings depend on
 * the site's seeded data and exact markup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ContractInfo.Tests
{
    /// <summary>
    /// Scrip details (SD) of the seeded contracts.
    /// </summary>
    public static class Scrips
    {
        /// <summary>
        /// Each constant is one contract's details as n=value fields joined by '|'. Field 9 is the
        /// text the desktop page shows as its heading, as the divDetails checks below confirm.
        /// </summary>
        public const string NiftyFuture = "1=2|2=35001|3=NSE|4=FUTIDX|5=NIFTY|6=30DEC2026|7=NA|8=NA|9=NSE FUTIDX NIFTY 30DEC2026|10=100";
        public const string NiftyOption = "1=2|2=35002|3=NSE|4=OPTIDX|5=NIFTY|6=30DEC2026|7=CE|8=24500.00|9=NSE OPTIDX NIFTY 30DEC2026 24500.00 CE|10=100";
        public const string Gold = "1=5|2=220001|3=MCX|4=FUTCOM|5=GOLD|6=05FEB2027|7=NA|8=NA|9=MCX FUTCOM GOLD 05FEB2027|10=100";
        /// <summary>
        /// The 83.25 in these details reappears unchanged in the contract name, while the NSE
        /// option's 24500.00 is shown as 24500.
        /// </summary>
        public const string McxCurrencyOption = "1=5|2=220002|3=MCX|4=OPTCUR|5=USDINR|6=27JAN2027|7=CE|8=83.25|9=MCX OPTCUR USDINR|10=10000";
        public const string NseCurrencyFuture = "1=8|2=1001|3=NSECDS|4=FUTCUR|5=USDINR|6=29DEC2026|7=NA|8=NA|9=NSECDS FUTCUR USDINR|10=10000";
        public const string McxSxFuture = "1=10|2=4001|3=MCXSX|4=FUTCUR|5=EURINR|6=29DEC2026|7=NA|8=NA|9=MCXSX FUTCUR EURINR|10=10000";
        public const string CmeFuture = "1=13|2=5001|3=CME|4=FUT|5=ES|6=19MAR2027|7=NA|8=NA|9=CME FUT ES|10=100";
        public const string Soybean = "1=7|2=3001|3=NCDEX|4=FUTCOM|5=SOYBEAN|6=18JAN2027|7=NA|8=NA|9=NCDEX FUTCOM SOYBEAN|10=100";
        public const string Reliance = "1=1|2=2885|3=NSE|4=EQ|5=RELIANCE|6=NA|7=NA|8=NA|9=NSE EQ RELIANCE|10=100";
        public const string Infosys = "1=3|2=500209|3=BSE|4=EQ|5=INFY|6=NA|7=NA|8=NA|9=BSE EQ INFY|10=100";

        /// <summary>
        /// The whole detail string is escaped, so '=' and '|' reach the server inside one SD value;
        /// for example "1=2|2=35002" becomes SD=1%3D2%7C2%3D35002.
        /// </summary>
        public static string Url(string strScripDetails)
        {
            return SiteClient.Page + "?SD=" + Uri.EscapeDataString(strScripDetails);
        }
    }

    public class ContractInfoTests
    {
        [Fact]
        public async Task DesktopShowsEachContractsOwnInformation()
        {
            // Signs in as the default user with the desktop User-Agent, which gets the table
            // layout that Cell reads.
            var objSite = await SiteClient.SignedIn();

            string strNifty = await objSite.Get(Scrips.Url(Scrips.NiftyFuture));
            // Both contracts are fetched in one session, so the Gold page must show its own values
            // and none carried over from the NIFTY page.
            string strGold = await objSite.Get(Scrips.Url(Scrips.Gold));

            // Text reads from the divDetails id up to the first </div>, so the heading must be the
            // only text in that div.
            Assert.Equal("NSE FUTIDX NIFTY 30DEC2026", SiteClient.Text(strNifty, "divDetails", "</div>"));
            // Keys are the labels exactly as rendered, including trailing colons and the space
            // before some colons, because Cell matches the label immediately followed by
            // </td><td>.
            var dictNifty = new Dictionary<string, string>
            {
                { "Contract Name", "NIFTY 30DEC2026 FUT" }, { "Market Lot:", "75" }, { "Price Tick (Rs.):", "0.10" },
                { "Maturity:", "30DEC2026" }, { "U/L Asset:", "NIFTY 50" }, { "Ex. Date:", "30DEC2026" },
                { "Price Quote:", "1 Rs/Unit" }, { "Margin %:", "12.5%" }, { "Ex. Multiplier:", "0" }, { "Lot Unit:", "NA" },
                { "Contract Start Date:", "25SEP2026" }, { "Contract End Date:", "30DEC2026" },
                { "Initial Long Margin :", "112500" }, { "Applicable Short Margin :", "131250" }, { "Other Long Margin :", "NA" }
            };
            foreach (var kvpValue in dictNifty)
            {
                Assert.Equal(kvpValue.Value, SiteClient.Cell(strNifty, kvpValue.Key));
            }
            // Gold shows rows that the NIFTY checks leave out, such as Tender End Date and Other
            // Short Margin. Its Other Long Margin is a percentage where NIFTY shows NA.
            Assert.Equal("1.00", SiteClient.Cell(strGold, "Price Tick (Rs.):"));
            Assert.Equal("10 Grams", SiteClient.Cell(strGold, "Price Quote:"));
            Assert.Equal("04FEB2027", SiteClient.Cell(strGold, "Tender End Date:"));
            Assert.Equal("4.50 %", SiteClient.Cell(strGold, "Other Long Margin :"));
            Assert.Equal("5.25 %", SiteClient.Cell(strGold, "Other Short Margin :"));
            Assert.Equal("55400", SiteClient.Cell(strGold, "Applicable Long Margin :"));
        }

        [Fact]
        public async Task TabletShowsTheValuesAsDivLists()
        {
            // The tablet User-Agent switches the page to div lists where label and value share one
            // div, so Cell cannot be used and raw markup is matched instead.
            var objSite = await SiteClient.SignedIn("trader1", SiteClient.Tablet);

            string strHtml = await objSite.Get(Scrips.Url(Scrips.NiftyFuture));

            Assert.Contains("<div class='col_1_2'>Market Lot: 75</div>", strHtml);
            Assert.Contains("Maturity: 30DEC2026</div>", strHtml);
            Assert.Contains("<div class='col_1_2 last'>Initial Long Margin : 112500</div>", strHtml);
            // Confirms that no table-cell form of the label is rendered alongside the div form.
            Assert.DoesNotContain("Market Lot:</td>", strHtml);
        }

        [Fact]
        public async Task PhoneReadsTheScripFromTheDatabaseByTokenAndSegment()
        {
            // On the phone the details carry only segment 2 and token 35002. The rest, including a
            // heading with the token appended, must come from stored scrip data.
            var objSite = await SiteClient.SignedIn("trader1", SiteClient.Phone);

            string strHtml = await objSite.Get(Scrips.Url("1=2|2=35002"));

            Assert.Equal("NSE OPTIDX NIFTY 30DEC2026 24500.00 CE 35002", SiteClient.Text(strHtml, "divDetails", "</div>"));
            Assert.Equal("NIFTY 30DEC2026 24500 CE", SiteClient.Cell(strHtml, "Contract Name"));
            Assert.Equal("98000", SiteClient.Cell(strHtml, "Initial Short Margin :"));
            // The phone layout renders a page menu whose name label carries the page name with
            // class selected.
            Assert.Contains("<span id=\"PageMenuUC1_lblPageName\" class=\"selected\">ContractInfo</span>", strHtml);
        }

        [Fact]
        public async Task PostbackShowsTheContractOfTheConcatenatedValues()
        {
            var objSite = await SiteClient.SignedIn();
            // The first GET supplies the form fields that Post sends back.
            string strHtml = await objSite.Get(SiteClient.Page);

            // There is no SD parameter here; the details arrive in the hdnConcatValues field of a
            // postback instead.
            strHtml = await objSite.Post(SiteClient.Page, strHtml, new Dictionary<string, string> { { "hdnConcatValues", Scrips.Gold } });

            Assert.Equal("MCX FUTCOM GOLD 05FEB2027", SiteClient.Text(strHtml, "divDetails", "</div>"));
            Assert.Equal("GOLD 05FEB2027", SiteClient.Cell(strHtml, "Contract Name"));
        }

        [Fact]
        public async Task UnmatchedDetailsClearTheValuesAndUnreadableOnesShowTheMessageAndLog()
        {
            var objSite = await SiteClient.SignedIn();
            var objPhone = await SiteClient.SignedIn("trader1", SiteClient.Phone);

            // Changing only the expiry from 30DEC2026 to 31DEC2026 gives details that match no
            // seeded contract.
            string strUnmatched = await objSite.Get(Scrips.Url(Scrips.NiftyFuture.Replace("30DEC2026", "31DEC2026")));
            // A non-numeric token on the phone, which looks the scrip up by token, is expected to
            // end in a FormatException that the page reports and logs.
            string strUnreadable = await objPhone.Get(Scrips.Url("1=2|2=NOTANUMBER"));

            Assert.Equal("", SiteClient.Cell(strUnmatched, "Contract Name"));
            Assert.Equal("", SiteClient.Cell(strUnmatched, "Initial Long Margin :"));
            // An unmatched contract clears the values without any error message, unlike the
            // unreadable details below.
            Assert.Contains("<span id=\"lblErrMsg\"></span>", strUnmatched);
            Assert.Contains("<span id=\"lblErrMsg\">Contract information could not be shown.</span>", strUnreadable);
            // The log is read straight from the site's files. SITE_ROOT names the site folder;
            // otherwise a path relative to the test's working directory is used, so the tests must
            // run where that file is reachable.
            string strLog = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("SITE_ROOT") ?? "../../../../../src", "App_Data/ErrorLog.txt"));
            Assert.Contains("ContractInfo.aspx Page_Load: FormatException", strLog);
        }

        [Fact]
        public async Task StrikeIsScaledByExchangeToFindTheOption()
        {
            var objSite = await SiteClient.SignedIn();

            // Both options are found by their strike. The NSE one renders 24500.00 as 24500 in the
            // contract name, while the MCX one keeps 83.25.
            string strNseOption = await objSite.Get(Scrips.Url(Scrips.NiftyOption));
            string strMcxOption = await objSite.Get(Scrips.Url(Scrips.McxCurrencyOption));

            Assert.Equal("NIFTY 30DEC2026 24500 CE", SiteClient.Cell(strNseOption, "Contract Name"));
            Assert.Equal("USDINR 27JAN2027 83.25 CE", SiteClient.Cell(strMcxOption, "Contract Name"));
            Assert.Equal("3.00", SiteClient.Cell(strMcxOption, "Margin %:"));
        }

        [Fact]
        public async Task DecimalLocatorExchangeDividesThePriceTickByItsLocator()
        {
            var objSite = await SiteClient.SignedIn();

            // An NSECDS currency future whose price tick, per the test name, is divided by the
            // exchange's decimal locator, giving 0.0025 here.
            string strHtml = await objSite.Get(Scrips.Url(Scrips.NseCurrencyFuture));

            Assert.Equal("0.0025", SiteClient.Cell(strHtml, "Price Tick (Rs.):"));
            Assert.Equal("29DEC2026", SiteClient.Cell(strHtml, "Maturity:"));
        }

        [Fact]
        public async Task McxSxAndCmeSegmentsLeaveTheirDatesBlank()
        {
            var objSite = await SiteClient.SignedIn();

            string strMcxSx = await objSite.Get(Scrips.Url(Scrips.McxSxFuture));
            string strCme = await objSite.Get(Scrips.Url(Scrips.CmeFuture));

            // For MCXSX every listed date row must be blank, while the contract start date checked
            // below is still filled.
            foreach (string strLabel in new[] { "Maturity:", "Ex. Date:", "Contract End Date:", "Tender End Date:", "Del End Date:" })
            {
                Assert.Equal("", SiteClient.Cell(strMcxSx, strLabel));
            }
            Assert.Equal("29JUN2026", SiteClient.Cell(strMcxSx, "Contract Start Date:"));
            // CME also leaves its dates blank while still showing a multiplier and a price tick.
            Assert.Equal("", SiteClient.Cell(strCme, "Maturity:"));
            Assert.Equal("", SiteClient.Cell(strCme, "Ex. Date:"));
            Assert.Equal("50.00", SiteClient.Cell(strCme, "Ex. Multiplier:"));
            Assert.Equal("0.25", SiteClient.Cell(strCme, "Price Tick (Rs.):"));
        }

        [Fact]
        public async Task NcdexSegmentShowsItsExchangeMargins()
        {
            var objSite = await SiteClient.SignedIn();

            string strHtml = await objSite.Get(Scrips.Url(Scrips.Soybean));

            // NCDEX margins are shown with two decimals and a trailing " %", while the common
            // Other Long Margin row stays NA.
            Assert.Equal("2.50 %", SiteClient.Cell(strHtml, "Exposure Margin :"));
            Assert.Equal("10.00 %", SiteClient.Cell(strHtml, "Additional PreExpiry Margin :"));
            Assert.Equal("25.00 %", SiteClient.Cell(strHtml, "Special Short Cash Margin :"));
            Assert.Equal("5.00 %", SiteClient.Cell(strHtml, "Additional Long Margin :"));
            Assert.Equal("NA", SiteClient.Cell(strHtml, "Other Long Margin :"));
        }

        [Fact]
        public async Task CashContractsShowLotUnitAndOrderLimitsAndNoSpanRowLeavesMarginsEmpty()
        {
            var objSite = await SiteClient.SignedIn();

            string strReliance = await objSite.Get(Scrips.Url(Scrips.Reliance));
            string strInfosys = await objSite.Get(Scrips.Url(Scrips.Infosys));

            // Cash contracts fill Lot Unit and the order limits; an order value without a limit
            // reads "Unlimited".
            Assert.Equal("Shares", SiteClient.Cell(strReliance, "Lot Unit:"));
            Assert.Equal("500000", SiteClient.Cell(strReliance, "Max Order Size:"));
            Assert.Equal("Unlimited", SiteClient.Cell(strReliance, "Max Order Value:"));
            Assert.Equal("250000000", SiteClient.Cell(strInfosys, "Max Order Value:"));
            Assert.Equal("Rs/Share", SiteClient.Cell(strInfosys, "Price Quote:"));
            Assert.Equal("12.50", SiteClient.Cell(strInfosys, "Margin %:"));
            // Per the test name, Infosys has no span row, so its margin cells are empty rather
            // than NA.
            Assert.Equal("", SiteClient.Cell(strInfosys, "Initial Long Margin :"));
            Assert.Equal("", SiteClient.Cell(strInfosys, "Applicable Short Margin :"));
        }
    }
}
