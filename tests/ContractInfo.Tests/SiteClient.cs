/*
 * Plays a browser against the running site for the tests. Each instance keeps its own cookies and
 * User-Agent, so sessions and device layouts stay apart. SignedIn posts the sign-in form, and Get
 * and Send fetch pages. Post rebuilds a page's form from its HTML, lets extra fields override it,
 * and then posts it. Text and Cell are static readers that assert the element or label is present
 * and return its decoded text.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ContractInfo.Tests
{
    /// <summary>
    /// A browser session with the site: its cookies, a User-Agent, and the page's fields posted back.
    /// </summary>
    public class SiteClient
    {
        /// <summary>
        /// The User-Agent chooses the layout the site renders: desktop tables, tablet div lists, or
        /// the phone page menu.
        /// </summary>
        public const string Desktop = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 Chrome/120.0 Safari/537.36";
        public const string Tablet = "Mozilla/5.0 (iPad; CPU OS 17_0 like Mac OS X) AppleWebKit/605.1.15 Mobile/15E148 Safari/604.1";
        public const string Phone = "Mozilla/5.0 (iPhone; CPU iPhone OS 17_0 like Mac OS X) AppleWebKit/605.1.15 Mobile/15E148 Safari/604.1";
        public const string Page = "Tablet/ContractInfoTablet.aspx";

        public static readonly string BaseUrl = (Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8085").TrimEnd('/') + "/";
        private readonly HttpClient objClient;

        public SiteClient(string strUserAgent = Desktop)
        {
            // Redirects are not followed automatically, so tests can see a 302 and its Location;
            // Post follows such a redirect itself.
            objClient = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
            objClient.DefaultRequestHeaders.UserAgent.ParseAdd(strUserAgent);
        }

        public static async Task<SiteClient> SignedIn(string strUserId = "trader1", string strUserAgent = Desktop)
        {
            SiteClient objSite = new SiteClient(strUserAgent);
            // The sign-in page is fetched first so that its form fields are posted back along with
            // the user id.
            string strHtml = await objSite.Get("Tablet/Default.aspx");
            // The response is dropped, because the session lives on in the cookie container.
            await objSite.Post("Tablet/Default.aspx", strHtml, new Dictionary<string, string> { { "txtUserId", strUserId }, { "btnSignIn", "Sign in" } });
            return objSite;
        }

        public async Task<HttpResponseMessage> Send(string strPath)
        {
            return await objClient.GetAsync(BaseUrl + strPath);
        }

        public async Task<string> Get(string strPath)
        {
            return await (await Send(strPath)).Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Posts the form of strHtml back as the browser would: its inputs and selected options, then extra.
        /// A redirect is followed with a GET.
        /// </summary>
        public async Task<string> Post(string strPath, string strHtml, Dictionary<string, string> dictExtra)
        {
            Dictionary<string, string> dictFields = new Dictionary<string, string>();
            // Each named input is sent with its decoded value, or "" when it has none. Submit
            // inputs are skipped, so only a button named in dictExtra counts as clicked.
            foreach (Match objInput in Regex.Matches(strHtml, "<input[^>]*>"))
            {
                string strName = Attribute(objInput.Value, "name");
                if (strName != null && Attribute(objInput.Value, "type") != "submit")
                {
                    dictFields[strName] = WebUtility.HtmlDecode(Attribute(objInput.Value, "value") ?? "");
                }
            }
            // Only selects whose first attribute is name are found. Each sends its selected
            // option, otherwise its first option, otherwise "".
            foreach (Match objSelect in Regex.Matches(strHtml, "<select name=\"([^\"]*)\"(.*?)</select>", RegexOptions.Singleline))
            {
                Match objOption = Regex.Match(objSelect.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                if (!objOption.Success)
                {
                    objOption = Regex.Match(objSelect.Value, "<option value=\"([^\"]*)\"");
                }
                dictFields[objSelect.Groups[1].Value] = objOption.Success ? WebUtility.HtmlDecode(objOption.Groups[1].Value) : "";
            }
            // Extra fields are applied last, so they replace values taken from the page.
            foreach (KeyValuePair<string, string> kvpExtra in dictExtra)
            {
                dictFields[kvpExtra.Key] = kvpExtra.Value;
            }
            HttpResponseMessage objResponse = await objClient.PostAsync(BaseUrl + strPath, new FormUrlEncodedContent(dictFields));
            if (objResponse.StatusCode == HttpStatusCode.Found)
            {
                // Only the last path segment of Location is kept and joined under Tablet/; for
                // example, "/Tablet/Default.aspx" becomes "Tablet/Default.aspx".
                return await Get("Tablet/" + objResponse.Headers.Location.OriginalString.Split('/')[^1]);
            }
            return await objResponse.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Picks a scrip as the lookup's SelectScrip does: scrip details, token and segment, then Submit.
        /// </summary>
        public Task<string> Pick(string strHtml, string strScripDetails, string strToken, string strSegmentId, string strDate = null)
        {
            // The segment id goes into both hidSelSegmentId and hidValue5. btnSubmit is added by
            // name because Post drops submit inputs.
            Dictionary<string, string> dictPick = new Dictionary<string, string>
            {
                { "hdnConcatValues", strScripDetails }, { "LookupUC$hidSelToken", strToken },
                { "LookupUC$hidSelSegmentId", strSegmentId }, { "LookupUC$hidValue5", strSegmentId }, { "btnSubmit", "" }
            };
            // Without a date, the page's own txtDate value is posted.
            if (strDate != null)
            {
                dictPick["txtDate"] = strDate;
            }
            return Post(Page, strHtml, dictPick);
        }

        private static string Attribute(string strTag, string strName)
        {
            // Needs whitespace before the attribute and double quotes around its value; returns
            // null when the attribute is absent.
            Match objMatch = Regex.Match(strTag, "\\s" + strName + "=\"([^\"]*)\"");
            return objMatch.Success ? objMatch.Groups[1].Value : null;
        }

        /// <summary>
        /// The text of an element by id, tags dropped and spaces collapsed, up to its closing tag.
        /// </summary>
        public static string Text(string strHtml, string strId, string strEndTag = "</table>")
        {
            // The search lands inside the opening tag at id=, so the first '>' after it ends that
            // tag, and the text begins just after.
            int nStart = strHtml.IndexOf("id=\"" + strId + "\"");
            Assert.True(nStart >= 0, strId + " is not in the page");
            // The end tag must follow the id, or Substring gets a negative length. The first such
            // tag ends the element, so a nested element of the same kind cuts the text short.
            int nEnd = strHtml.IndexOf(strEndTag, nStart);
            // Tags become spaces so adjacent cells stay apart; then entities are decoded and
            // whitespace runs collapse to one space. For example, <td>A</td><td>B</td> yields "A
            // B".
            string strText = Regex.Replace(strHtml.Substring(nStart, nEnd - nStart), "<[^>]*>", " ");
            return Regex.Replace(WebUtility.HtmlDecode(strText.Substring(strText.IndexOf('>') + 1)), "\\s+", " ").Trim();
        }

        /// <summary>
        /// The value shown after a label in a table row: the next cell's text.
        /// </summary>
        public static string Cell(string strHtml, string strLabel)
        {
            // Only the first match counts, and the value must contain no tags; an empty cell
            // yields "".
            Match objMatch = Regex.Match(strHtml, Regex.Escape(strLabel) + "</td><td>([^<]*)</td>");
            Assert.True(objMatch.Success, strLabel + " is not in the page");
            return WebUtility.HtmlDecode(objMatch.Groups[1].Value);
        }
    }
}
