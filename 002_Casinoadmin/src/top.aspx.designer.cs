namespace Casino.admin
{
    public partial class top
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    }
}
