namespace Casino.admin
{
    public partial class systemseting
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Button submit;
    }
}
