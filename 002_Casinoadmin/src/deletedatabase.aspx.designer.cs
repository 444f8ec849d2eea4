namespace Casino.admin
{
    public partial class deletedatabase
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button btn_val1;
        protected global::System.Web.UI.WebControls.Button btn_val1All;
        protected global::System.Web.UI.WebControls.Button btn_val2;
        protected global::System.Web.UI.WebControls.Button btn_val2All;
        protected global::System.Web.UI.WebControls.Button btn_val3;
        protected global::System.Web.UI.WebControls.Button btn_val3All;
        protected global::System.Web.UI.WebControls.Button btn_val4All;
        protected global::System.Web.UI.WebControls.Button btn_val4;
        protected global::System.Web.UI.WebControls.Button btn_val5;
        protected global::System.Web.UI.WebControls.Button btn_val5All;
        protected global::System.Web.UI.WebControls.Button btn_val6;
        protected global::System.Web.UI.WebControls.Button btn_val6All;
        protected global::System.Web.UI.WebControls.Button AllDalete;
        protected global::System.Web.UI.WebControls.Button res_ttn;
    }
}
