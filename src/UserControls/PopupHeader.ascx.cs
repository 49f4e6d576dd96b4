using System.Web.UI;

namespace ASP
{
    /// <summary>
    /// The header of the page when it opens as a popup.
    /// </summary>
    public partial class usercontrols_popupheader_ascx : UserControl
    {
    }
}
