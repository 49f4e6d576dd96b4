using System.Web.UI.WebControls;

namespace FTWebControl
{
    /// <summary>
    /// The application's web controls: the ASP.NET controls of their kind.
    /// </summary>
    public class FTWebLiteral : Literal
    {
    }

    public class FTWebLabel : Label
    {
    }

    public class FTWebButton : Button
    {
    }
}
