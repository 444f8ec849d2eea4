namespace Casino.admin
{
    public partial class gonggao
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
