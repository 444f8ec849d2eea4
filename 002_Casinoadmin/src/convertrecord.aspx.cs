/*
 * Shows conversion records for a date range and an optional user, one page at a time. Records load
 * only when both dates are given; otherwise both fields show today's date and li stays null.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MODEL;
using BLL;

namespace Casino.admin
{
    public class convertrecord : System.Web.UI.Page
    {

        protected int pageindex = 1;
        protected string username, start, end;
        protected int pagesize = 20,count,pagecount;
        protected List<ConvertRecord> li;


        protected void Page_Load(object sender, EventArgs e)
        {
            BLL.AdminPub.cookie_session();
            // Request[] reads from the query string, the form, cookies or server variables, and a
            // missing value converts to 0.
            pageindex = Convert.ToInt32(Request["pageindex"]);
            username = Request["susername"];
            start = Request["starttime"];
            end = Request["endtime"];
            if (start != "" && start != null && end != null && end != "")
            {
                if (username == "" || username == null)
                {
                    username = "";
                }
                DateTime starttime = Convert.ToDateTime(start);
                DateTime endtime = Convert.ToDateTime(end);
                ConvertRecordBll convert = new ConvertRecordBll();
                int page = Convert.ToInt32(Request["page"]);
                count = convert.GetDataCount(username, starttime, endtime);
                // The page count rounds up; for example, 45 records at 20 per page give 2 + 1 = 3
                // pages. The requested page is then clamped into the range 1 to pagecount.
                pagecount = count % pagesize > 0 ? count / pagesize + 1 : count / pagesize;
                pageindex = page < 1 ? 1 : page > pagecount ? pagecount : page;
                li = convert.GetAllData(username, starttime, endtime, pageindex, pagesize);
            }
            if ((start == null || start == "") || (end == null || end == ""))
            {
                end = start = System.DateTime.Now.ToString("yyyy-MM-dd");
            }

        }


    }
}
