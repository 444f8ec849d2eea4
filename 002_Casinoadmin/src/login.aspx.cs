/*
 * Handles the admin login form. The request must carry the captcha stored in Session, and that
 * captcha is used up on a match. The credentials are checked next, with failures counted in
 * Session and recorded per account through BLL.AdminTable. A correct password is still refused
 * while the account is locked. On success the role's pages and buttons are stored in Session, the
 * login cookies and an Application GUID are issued, and the browser is redirected to Home1.aspx.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Casino.admin
{
    public partial class login : System.Web.UI.Page
    {
        /// <summary>
        /// Only holds the value for this request. The running count lives in Session["infoError"].
        /// </summary>
        int infoError = 0;//登录失败次数
        protected string message;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.Cookies["menu"] != null)
            {
                Request.Cookies["menu"].Value = "";
            }
            // Without a captcha in Session the method stops with no message, for example on a
            // first visit before the captcha was generated.
            if (Session["ValidateCode"] == null)
            {
                return;
            }
            string code = Request.Form["vccode"];
            if (!string.IsNullOrEmpty(code))
            {
                // The comparison is exact and case-sensitive.
                if (code.Equals(Session["ValidateCode"].ToString()))
                {
                    Session.Remove("ValidateCode");     //验证码只能用一次
                    string username = Request.Form["username"];
                    string password = Request.Form["password"];
                    if (username != null && username != "" && password != null && password != "")
                    {

                        MODEL.AdminTable adminTable = new MODEL.AdminTable();
                        adminTable.Administrator = username;
                        adminTable.Password = password;
                        BLL.AdminTable bll = new BLL.AdminTable();
                        string ip = BLL.Pub.GetIP();

                        if (!bll.read_login(adminTable))
                        {
                            // A missing Session value converts to 0. On the sixth failure in a
                            // session the count is 6, which is over 5, so the method returns
                            // before the per-account error is recorded or logged. Nothing here
                            // resets this count.
                            infoError = Convert.ToInt32(Session["infoError"]) + 1;
                            Session["infoError"] = infoError;
                            if (infoError > 5)
                            {
                                message = "登录错误次数太多了！歇歇吧！";
                                return;
                            }
                            bll.updateErrorInfo(adminTable.Administrator);
                            message = "帐号或密码错误！";
                            BLL.Log.add_log(string.Format("IP【{0}】登陆失败，尝试的帐号【{1}】", ip, bll.Repstr(adminTable.Administrator)), MODEL.Log.LogType.后台登陆退出);
                        }
                        else
                        {
                            //账户锁定十五分钟
                            MODEL.AdminTable at = bll.GetErrorInfo(adminTable.Administrator);
                            // The lock applies only after a correct password. For example, 4
                            // recorded errors with the last one 10 minutes ago is refused, while
                            // the same account after 16 minutes passes and has its errors cleared.
                            if (at.ErrorTimes > 3 && DateTime.Now.Subtract(at.LastErrorDateTime).TotalMinutes <= 15)
                            {
                                message = "登录失败!账号已被锁定!请15分钟后再试!";
                                return;
                            }
                            bll.clearErrorInfo(adminTable.Administrator);
                            // A role id of 0 or less means no permissions could be loaded, and no
                            // session is set up.
                            int roleId = new BLL.AdminTable().GetAdminRoleId(adminTable.Administrator);
                            if (roleId > 0)
                            {
                                List<MODEL.JurisPageInfo> objjp = new BLL.JurisRoleInfoBll().GetJurisPage("");//获得权限页面
                                int[] intRolePage = new BLL.JurisRoleInfoBll().GetRolePage(roleId);//获得当前角色页面
                                int[] intRoleBtn = new BLL.JurisRoleInfoBll().GetRoleBtn(roleId);//获得当前角色按钮
                                Session["pageli"] = objjp;
                                Session["pageids"] = intRolePage;
                                Session["btns"] = intRoleBtn;
                                Session["admin"] = adminTable.Administrator;
                                Response.Cookies["admin"].Value = BLL.AdminPub.ticket(adminTable.Administrator);
                                string GUID = Guid.NewGuid().ToString();
                                Response.Cookies["GUIDadmin"].Value = GUID;
                                // Each login stores a new GUID under the account name, so a later
                                // login from another browser replaces the value that an earlier
                                // cookie matched.
                                Application[adminTable.Administrator + "_GUID"] = GUID;
                                Session["Uid"] = adminTable.Administrator;
                                BLL.Log.add_log(string.Format("帐号【{0}】登陆成功，IP【{1}】", adminTable.Administrator, ip), MODEL.Log.LogType.后台登陆退出);
                                // Response.Redirect with only a URL ends the response, so the code
                                // below is not reached on success.
                                Response.Redirect("Home1.aspx");
                            }
                            else
                            {
                                message = "获取管理员权限错误！";
                            }
                        }
                    }
                    else
                    {
                        message = "输入信息获取失败！！";
                    }
                }
                else
                {
                    message = "验证码错误！";
                }
            }
            else
            {
                message = "输入信息获取失败！！";
            }
        }
    }
}
