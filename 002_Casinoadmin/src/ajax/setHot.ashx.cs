/*
 * Adds or removes the leading "申请活动" link in the PC HTML of a hot-activity record. A form post
 * with an id and type "b" prepends the link, and type "a" cuts everything up to the first "</a>".
 * Both paths read the row through GetHotModel, copy every column into a Hot model and save it
 * through SetModelUpdate. The reply is "1" when HotBLL.UpdateHot reports success and "2"
 * otherwise.
 */
using BLL;
using MODEL;
using System;
using System.Web;
using System.Web.SessionState;

namespace Casino.admin.ajax
{
    /// <summary>
    /// setHot 的摘要说明
    /// </summary>
    public class setHot : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        #region 获取热门数据模型
        /// <summary>
        /// Callers read only the first row of the returned table.
        /// </summary>
        public System.Data.DataTable GetHotModel(string id)
        {
            return new HotBLL().GetHotById(id);
        }
        #endregion

        #region 自动获取banner数据B

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            AdminPub.cookie_session();
            string id = context.Request.Form["id"];
            string type = context.Request.Form["type"];
            // When id or type is missing the response ends with no body, which the page can tell
            // apart from the "2" failure reply.
            if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(type))
            {
                int indexId = 0;
                // TryParse leaves 0 for non-numeric text, and the indexId > 0 test turns that into
                // reply "2"; a type other than "a" or "b" also leaves updated false.
                int.TryParse(id, out indexId);
                bool updated = false;
                if (indexId > 0)
                {
                    switch (type)
                    {
                        case "a":
                            updated = SetHotTextA(indexId);
                            break;
                        case "b":
                            updated = SetHotTextB(indexId);
                            break;
                    }
                }
                if (updated == false)
                {
                    context.Response.Write("2");
                }
                else
                    context.Response.Write("1");

            }
            else
            {
                context.Response.End();
            }
        }

        /// <summary>
        /// Rebuilds the record without its leading link. It returns false when the row is missing
        /// or its pc HTML has no closing anchor after position 0.
        /// </summary>
        public bool SetHotTextA(int id)
        {
            System.Data.DataTable hotA = GetHotModel(id.ToString());
            if (null != hotA && hotA.Rows.Count > 0)
            {

                Hot model = new Hot()
                {
                    Id = int.Parse(hotA.Rows[0]["id"].ToString()),
                    Type = int.Parse(hotA.Rows[0]["type"].ToString()),
                    TypeName = hotA.Rows[0]["typeName"].ToString(),
                    Mobileimg = hotA.Rows[0]["mobileImg"].ToString(),
                    Mobile = hotA.Rows[0]["mobile"].ToString(),
                    Pcimg = hotA.Rows[0]["pcImg"].ToString(),
                    Title = hotA.Rows[0]["title"].ToString(),
                    Status = hotA.Rows[0]["status"].ToString(),
                    Hottime = hotA.Rows[0]["hottime"].ToString()
                };

                int zcMoney = 0, csId = 0;
                // A SQL NULL comes back from the DataRow as DBNull, whose text is empty, so
                // TryParse fails and the field stays 0.
                int.TryParse(hotA.Rows[0]["ZCmoney"] == null ? "0" : hotA.Rows[0]["ZCmoney"].ToString(), out zcMoney);
                int.TryParse(hotA.Rows[0]["CSId"] == null ? "0" : hotA.Rows[0]["CSId"].ToString(), out csId);
                model.ZCmoney = zcMoney;
                model.CSId = csId;
                string refHtml = hotA.Rows[0]["pc"].ToString();
                // IndexOf must be above 0, so HTML that starts with "</a>" is refused as well as
                // HTML without it.
                if (string.IsNullOrEmpty(refHtml) || !(refHtml.IndexOf("</a>") > 0))
                {
                    return false;
                }
                // Adding 4 skips the "</a>" itself; for "<a x>申请活动</a><p>t</p>" the stored pc
                // becomes "<p>t</p>".
                model.Pc = refHtml.Substring(refHtml.IndexOf("</a>") + 4);
                return SetModelUpdate(model);
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the record with the application link placed before its existing pc HTML.
        /// </summary>
        public bool SetHotTextB(int id)
        {
            System.Data.DataTable hotB = GetHotModel(id.ToString());
            Hot model = new Hot();
            if (null == hotB || !(hotB.Rows.Count > 0))
            {
                return false;
            }
            model.Id = int.Parse(hotB.Rows[0]["id"].ToString());
            model.Type = int.Parse(hotB.Rows[0]["type"].ToString());
            model.TypeName = hotB.Rows[0]["typeName"].ToString();
            model.Mobileimg = hotB.Rows[0]["mobileImg"].ToString();
            model.Mobile = hotB.Rows[0]["mobile"].ToString();
            model.Title = hotB.Rows[0]["title"].ToString();
            model.Pcimg = hotB.Rows[0]["pcImg"].ToString();
            model.Status = hotB.Rows[0]["status"].ToString();
            model.Hottime = hotB.Rows[0]["hottime"].ToString();
            int zcMoney = 0, csId = 0;
            int.TryParse(hotB.Rows[0]["ZCmoney"] == null ? "0" : hotB.Rows[0]["ZCmoney"].ToString(), out zcMoney);
            int.TryParse(hotB.Rows[0]["CSId"] == null ? "0" : hotB.Rows[0]["CSId"].ToString(), out csId);
            model.ZCmoney = zcMoney;
            model.CSId = csId;
            string refHtml = hotB.Rows[0]["pc"].ToString();
            // Nothing checks for a link that is already there, so a second "b" call prepends a
            // second one. Because the link is put first, its "</a>" is the first one that
            // SetHotTextA finds and cuts.
            model.Pc = " <a class='hotApplication' data-id='" + model.Id + "'>申请活动</a>" + refHtml;
            return SetModelUpdate(model);
        }
        #endregion


        #region  设置数据。model
        /// <summary>
        /// The bool from UpdateHot is what ProcessRequest turns into "1" or "2".
        /// </summary>
        public bool SetModelUpdate(Hot model)
        {
            return new HotBLL().UpdateHot(model);
        }
        #endregion
    }
}
