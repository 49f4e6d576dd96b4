using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ASP
{
    /// <summary>
    /// The page menu of phones and tablets: a link home and the name of the page shown.
    /// </summary>
    public partial class usercontrols_pagemenumuc_ascx : UserControl
    {
        protected HyperLink lnkHome;
        protected Label lblPageName;

        public void CreatePageMenu(string strPageName)
        {
            lnkHome.NavigateUrl = ConfigurationManager.AppSettings["BasePath"];
            lblPageName.Text = strPageName;
            Visible = true;
        }
    }
}
