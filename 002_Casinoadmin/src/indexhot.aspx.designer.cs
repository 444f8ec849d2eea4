namespace Casino.admin
{
    public partial class indexhot
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.FileUpload filemobile;
        protected global::System.Web.UI.WebControls.Button mysumbilt;
    }
}
