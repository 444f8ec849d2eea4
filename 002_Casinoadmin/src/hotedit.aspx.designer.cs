namespace Casino.admin
{
    public partial class hotedit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form2;
        protected global::System.Web.UI.WebControls.FileUpload filemobile;
        protected global::System.Web.UI.WebControls.FileUpload filepc;
        protected global::System.Web.UI.WebControls.Button btn_submit;
    }
}
