namespace Casino.admin
{
    public partial class hot
    {
        protected global::System.Web.UI.WebControls.Repeater rep;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pagebox;
    }
}
