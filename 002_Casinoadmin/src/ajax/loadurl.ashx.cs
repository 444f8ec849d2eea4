/*
 * Writes every DefaultUrlInfo entry from DefaultUrlBll.GetAllDDefualtUrl as a JSON array. A null
 * list yields an empty response body.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.Script.Serialization;

namespace Casino.admin.ajax
{
    /// <summary>
    /// loadurl 的摘要说明
    /// </summary>
    public class loadurl : IHttpHandler, IRequiresSessionState
    {

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            BLL.AdminPub.cookie_session();
            List<MODEL.DefaultUrlInfo> list = new List<MODEL.DefaultUrlInfo>();
            BLL.DefaultUrlBll db = new BLL.DefaultUrlBll();
            list = db.GetAllDDefualtUrl();
            string strResult = "";
            if (list != null)
            {
                JavaScriptSerializer jss = new JavaScriptSerializer();
                strResult = jss.Serialize(list);
            }
            context.Response.Write(strResult);

        }
    }
}
