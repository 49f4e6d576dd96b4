/*
 * Covers access to the contract page: a visitor with no session, a signed-in user who is not
 * staff, an unknown user id, and the empty state of a freshly signed-in page. Redirects are read
 * from the raw response because SiteClient does not follow them on GET.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace ContractInfo.Tests
{
    public class SignInTests
    {
        [Fact]
        public async Task VisitorWithoutSessionIsSentToSignIn()
        {
            // A fresh client has an empty cookie jar, so it has no session.
            var objResponse = await new SiteClient().Send(SiteClient.Page);

            // The response must be 302 Found, with the sign-in page as its Location.
            Assert.Equal(HttpStatusCode.Found, objResponse.StatusCode);
            Assert.EndsWith("/Tablet/Default.aspx", objResponse.Headers.Location.OriginalString);
        }

        [Fact]
        public async Task UserWhoIsNotStaffGetsTheScriptToBasePathAndNoReport()
        {
            // Per the test name, client1 is not staff.
            var objSite = await SiteClient.SignedIn("client1");

            string strHtml = await objSite.Get(SiteClient.Page);
            string strSubmit = await objSite.Pick(strHtml, Scrips.NiftyFuture, "35001", "2", "13-Dec-2026");

            // The response opens with a script that sends the parent frame to the base path, and
            // it makes no PopulateURL call.
            Assert.StartsWith("<script language=javascript>parent.location='/Tablet/Default.aspx'</script>", strHtml);
            Assert.DoesNotContain("PopulateURL(", strHtml);
            Assert.StartsWith("<script language=javascript>parent.location='/Tablet/Default.aspx'</script>", strSubmit);
            // Submitting as that user renders no report rows.
            Assert.Equal("", SiteClient.Text(strSubmit, "tblContractInfoContent"));
            Assert.Equal("", SiteClient.Text(strSubmit, "tblMarginInfoContent"));
        }

        [Fact]
        public async Task UnknownUserIdIsRefused()
        {
            var objSite = new SiteClient();
            string strHtml = await objSite.Get("Tablet/Default.aspx");

            // Post also sends the sign-in page's own fields, as a browser would.
            strHtml = await objSite.Post("Tablet/Default.aspx", strHtml, new Dictionary<string, string> { { "txtUserId", "nobody" }, { "btnSignIn", "Sign in" } });

            Assert.Contains("<span id=\"lblErrMsg\">Unknown user id.</span>", strHtml);
            // The form is shown again, still with the user id box.
            Assert.Contains("txtUserId", strHtml);
        }

        [Fact]
        public async Task SignedInPageOpensWithEmptyLabelsAndColumnsSetsLabelsPerRow()
        {
            var objSite = await SiteClient.SignedIn();

            string strHtml = await objSite.Get(SiteClient.Page);
            // Columns=3 puts three label/value pairs on each row.
            string strThreeColumns = await objSite.Get(SiteClient.Page + "?Columns=3");

            Assert.Equal("", SiteClient.Cell(strHtml, "Market Lot:"));
            Assert.Equal("", SiteClient.Cell(strHtml, "Applicable Long Margin :"));
            Assert.Contains("<span id=\"lblErrMsg\"></span>", strHtml);
            // Contract Name sits alone on the first row.
            Assert.Matches("Contract Name</td><td></td>\\s*</tr>", strHtml);
            Assert.Matches("Contract Name</td><td></td>\\s*</tr><tr[^>]*>\\s*<td class=\"fs12 tc3\">Market Lot:</td><td></td><td class=\"fs12 tc3\">" +
                "Price Tick \\(Rs\\.\\):</td><td></td><td class=\"fs12 tc3\">Maturity:</td><td></td>\\s*</tr>", strThreeColumns);
        }
    }
}
