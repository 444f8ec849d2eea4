namespace Casino.admin
{
    public partial class returnmongy
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Repeater rep;

        protected global::System.Web.UI.WebControls.Button submit;
    }
}
