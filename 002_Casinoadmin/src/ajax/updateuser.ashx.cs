/*
 * Flips one on/off column on a member record: the client sends the column name and its current
 * value, and the handler stores the opposite value through Usertable.update_user_ags.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// updateuser 的摘要说明
    /// </summary>
    public class changeEnable : IHttpHandler, IRequiresSessionState
    {

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(System.Web.HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            BLL.AdminPub.cookie_session();
            int id = Convert.ToInt32(context.Request["id"]);
            // The column name reaches update_user_ags as sent, and changeType is required because
            // ToString is called on it directly.
            string changeFieldName = context.Request["changeType"].ToString();
            int changeValue = Convert.ToInt32(context.Request["changeValue"]);
            
            if (id != 0)
            {
                //-----------------改变user_ags值前改变 changeValue
                if (changeValue == 0)//----原来是禁止的变成开放
                {
                    changeValue = 1;
                }
                else
                {
                    changeValue = 0;
                }

                BLL.Usertable bll = new BLL.Usertable();
                if (bll.update_user_ags(id, changeFieldName, changeValue))
                {
                    context.Response.Write("ok");  
                }
                else
                {
                    context.Response.Write("异常");  
                }
            }
            else
            {
                // An id of 0, including a missing one, answers "no" without touching data.
                context.Response.Write("no");  
            }
        }
    }
}
