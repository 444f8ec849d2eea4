namespace Casino.admin
{
    public partial class hottypelist
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txthottypeId;
        protected global::System.Web.UI.WebControls.TextBox txthottypeName;
        protected global::System.Web.UI.WebControls.Button editButton;
        protected global::System.Web.UI.WebControls.Repeater rep;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl pagebox;
    }
}
