using System;
using System.Web;
using System.Web.Security;

namespace BLL
{
    public class AdminPub
    {
        /// <summary>
        /// cookie验证
        /// </summary>
        public static void cookie_session()
        {
            if (HttpContext.Current.Session["admin"] == null && HttpContext.Current.Request.Cookies["admin"] != null)
            {
                HttpContext.Current.Session["admin"] = HttpContext.Current.Request.Cookies["admin"].Value;
            }

            if (HttpContext.Current.Session["admin"] == null)
            {
                HttpContext.Current.Response.Redirect("login.aspx");
            }
        }

        //MD5加密(三次)
        protected string MD5_3(string str)
        {
            str = MD5(MD5(MD5(str)));
            return str;
        }

        private string MD5(string str)
        {
            str = FormsAuthentication.HashPasswordForStoringInConfigFile(str, "md5");
            return str;
        }

        //repstr
        public string Repstr(string str)
        {
            str = str.Replace("<", "");
            str = str.Replace(">", "");
            str = str.Replace("'", "");
            str = str.Replace("\"", "");
            str = str.Replace("\\", "");
            str = str.Replace("\n", "<br />");

            return str;
        }
    } 
}
