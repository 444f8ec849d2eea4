namespace Casino.admin
{
    public partial class hotreturnSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txthotsetId;
        protected global::System.Web.UI.WebControls.TextBox txtstort;
        protected global::System.Web.UI.WebControls.TextBox txtmin;
        protected global::System.Web.UI.WebControls.TextBox txtmax;
        protected global::System.Web.UI.WebControls.TextBox txtmoney;
        protected global::System.Web.UI.WebControls.Button editButton;
        protected global::System.Web.UI.WebControls.Repeater rep;
    }
}
