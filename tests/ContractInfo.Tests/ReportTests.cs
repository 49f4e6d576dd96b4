/*
 * Checks the date-based report tables that fill in after a scrip is picked with Submit. Each test
 * picks through SiteClient.Pick with an explicit txtDate and reads tblContractInfoContent and
 * tblMarginInfoContent with SiteClient.Text. Text turns tags into spaces, so each expected string
 * is the tables' cell text in page order.
 */
using System;
using System.Threading.Tasks;

namespace ContractInfo.Tests
{
    public class ReportTests
    {
        [Fact]
        public async Task FuturesReportShowsTheRulesAndMarginsInEffectOnTheDate()
        {
            var objSite = await SiteClient.SignedIn();
            string strHtml = await objSite.Get(SiteClient.Page);
            // The default date is today in dd-MMM-yyyy, formatted with the test process's current
            // culture, so the server must format it the same way.
            string strToday = DateTime.Now.ToString("dd-MMM-yyyy");

            string strDecember = await objSite.Pick(strHtml, Scrips.NiftyFuture, "35001", "2", "13-Dec-2026");
            // The November pick posts from the December page, so its values must replace the
            // December ones.
            string strNovember = await objSite.Pick(strDecember, Scrips.NiftyFuture, "35001", "2", "15-Nov-2026");

            Assert.Contains("<input type=\"text\" value=\"" + strToday + "\" name=\"txtDate\"", strHtml);
            // In futures rows the caption comes before M and the value after it, all as plain
            // text.
            Assert.Equal("Contract Name M NIFTY 30DEC2026 FUT Ser. Type M Index Future OrderEntry M Yes OrderAmend M No OrderBookDisplay M Yes " +
                "MaxOrderQty M 2700 MinOrderQty M 75 MaxOrderValue M 75000000 NeariestMultipleQtyAccepted M 75 Price Steps M 0.05 " +
                "TickValue M 3.75 Anchor Price M 24610.00 Anchor Price Effective Date M 01-Dec-2026", SiteClient.Text(strDecember, "tblContractInfoContent"));
            Assert.Equal("LimitMarginAmount M 1200000 MaxMarginAmount: 3000000 M ExtraMarginAmount: 30000 M ApplicableMarginAmount: 135000 M " +
                "LossMarginAmount: 6000 M BuyMarginAmount: 135000 M SellMarginAmount: 135000 M MaxMarketBoundAmount: 99000 M",
                SiteClient.Text(strDecember, "tblMarginInfoContent"));
            // An earlier date gives different limits: here 1800 instead of 2700, and 900000
            // instead of 1200000.
            Assert.Contains("MaxOrderQty M 1800", SiteClient.Text(strNovember, "tblContractInfoContent"));
            Assert.Contains("LimitMarginAmount M 900000", SiteClient.Text(strNovember, "tblMarginInfoContent"));
            // Scans only from the contract table's id to its closing tag, checking that futures
            // captions are not links.
            int nTable = strDecember.IndexOf("tblContractInfoContent");
            Assert.DoesNotContain("<a", strDecember.Substring(nTable, strDecember.IndexOf("</table>", nTable) - nTable));
        }

        [Fact]
        public async Task OtherProductsUseLinkCaptionsAndShowACircuitLimitAboveZero()
        {
            var objSite = await SiteClient.SignedIn();
            string strHtml = await objSite.Get(SiteClient.Page);

            string strOption = await objSite.Pick(strHtml, Scrips.NiftyOption, "35002", "2", "13-Dec-2026");

            // For an option, the captions after the circuit limit carry the colon and M follows
            // the value. The LurcutLimit row appears because its value, 20, is above zero.
            Assert.Equal("Contract Name M NIFTY 30DEC2026 24500 CE Ser. Type M Index Option OrderEntry M Yes OrderAmend M Yes OrderBookDisplay M No " +
                "LurcutLimit M 20 MaxOrderQty: 1800 M MinOrderQty: 75 M MaxOrderValue: 10000000 M NeariestMultipleQtyAccepted: 75 M " +
                "Price Steps: 0.05 M TickValue: 3.75 M Anchor Price: 312.40 M Anchor Price Effective Date: 25-Sep-2026 M",
                SiteClient.Text(strOption, "tblContractInfoContent"));
            Assert.Contains("<a class=\"headerCommon\"", strOption);
            Assert.Contains("LimitMarginAmount M 400000", SiteClient.Text(strOption, "tblMarginInfoContent"));
        }

        [Fact]
        public async Task ZeroCircuitLimitIsLeftOutAndNoMarginRowsLeaveTheMarginTabEmpty()
        {
            var objSite = await SiteClient.SignedIn();
            string strHtml = await objSite.Get(SiteClient.Page);

            // Reliance is a cash equity with segment 1 and token 2885.
            string strEquity = await objSite.Pick(strHtml, Scrips.Reliance, "2885", "1", "13-Dec-2026");

            Assert.StartsWith("Contract Name M RELIANCE INDUSTRIES LTD", SiteClient.Text(strEquity, "tblContractInfoContent"));
            // A zero circuit limit leaves that row out entirely.
            Assert.DoesNotContain("LurcutLimit", strEquity);
            Assert.Equal("", SiteClient.Text(strEquity, "tblMarginInfoContent"));
            Assert.Contains("<span id=\"lblErrMsg\"></span>", strEquity);
        }

        [Fact]
        public async Task SubmitWithoutInstrumentOrReportRowsSaysSoAndClearsEarlierRows()
        {
            var objSite = await SiteClient.SignedIn();
            string strHtml = await objSite.Get(SiteClient.Page);
            string strFuture = await objSite.Pick(strHtml, Scrips.NiftyFuture, "35001", "2", "13-Dec-2026");

            // Empty details, token and segment submit with no instrument chosen.
            string strNoInstrument = await objSite.Pick(strFuture, "", "", "");
            // A date for which no report rows exist.
            string strNoRows = await objSite.Pick(strFuture, Scrips.NiftyFuture, "35001", "2", "01-Jan-2025");

            Assert.Contains("<span id=\"lblErrMsg\">Please select a valid instrument.</span>", strNoInstrument);
            Assert.Contains("<span id=\"lblErrMsg\">No Data Found.</span>", strNoRows);
            // Both pages were posted from one that already had rows, so the empty tables show that
            // earlier rows are cleared.
            foreach (string strPage in new[] { strNoInstrument, strNoRows })
            {
                Assert.Equal("", SiteClient.Text(strPage, "tblContractInfoContent"));
                Assert.Equal("", SiteClient.Text(strPage, "tblMarginInfoContent"));
            }
        }
    }
}
