/*
 * Shows and edits one member's profile for an admin. Page_Load loads the open API codes and checks
 * that permission 3 is in the session's btns array. It records the return URL and reads the member
 * named in the query string. It then parses the member's saved handicap JSON into trays. For a
 * member who is an agent with an upline and agentset, it loads the upline's rebate rates into the
 * fs_ fields and sets isok. It also loads the member's receiving accounts, or builds a three-row
 * placeholder table. Only when name, password, withdrawal password and phone are all posted does
 * it copy the form values onto the member, save, log and set msg.
 */
using MODEL;
using BLL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;

namespace Casino.admin
{
    public partial class edituserinfo : System.Web.UI.Page
    {
        /// <summary>
        /// Handicap values rendered on the page. They come from the member's stored ig_tray JSON
        /// and, after a save, are replaced by the posted values.
        /// </summary>
        protected Tray trays = new Tray();
        /// <summary>
        /// Only entries with is_open=1, reloaded on every request.
        /// </summary>
        public List<api_code> li = new List<api_code>();//平台分红备注
        protected MODEL.Usertable u = null;
        protected string returnUrl;
        protected string msg;
        protected DataTable dtaccount;
        /// <summary>
        /// True only when rebate rates were found for the member's upline; fstype and the fs_
        /// fields are meaningful only then.
        /// </summary>
        public bool isok;
        public int fstype;
        public decimal fs_live;
        public decimal fs_game;
        public decimal fs_fish;
        public decimal fs_sport;
        public decimal fs_chess;
        public decimal fs_lottery;
        public decimal fs_sixlottery;


        /// <summary>
        /// Returns grade rows with usertype 1 when agent is false and usertype 2 when true, and an
        /// empty list instead of null so the markup can loop without a check.
        /// </summary>
        protected List<MODEL.cutproportion> ShowGrate(bool agent)
        {
            string agent_where = agent == false ? " usertype =1" : " usertype =2";
            List<MODEL.cutproportion> propor = new CutProportionBll().SelectAllWhere(agent_where);
            if (propor == null)
            {
                return new List<MODEL.cutproportion>();
            }
            return propor;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            AdminPub.cookie_session();
            li = Api_CodeBll.GetApiStr("is_open=1");
            string username = Request.QueryString["username"];

            int[] btns = Session["btns"] as int[];

            // Permission 3 must appear in the session's button list; otherwise a message is
            // written and Response.End() stops the request here.
            if (Session["btns"] == null || Array.IndexOf(btns, 3) == -1)
            {
                Response.Write("您暂无权限");
                Response.End();
            }
            // The first visit stores the referrer, or index.aspx when there is none. Later posts
            // send it back in a form field, so it survives the postback.
            if (Request.Form["returnUrl"] == null)
            {
                returnUrl = HttpContext.Current.Request.UrlReferrer == null ? "index.aspx" : HttpContext.Current.Request.UrlReferrer.ToString();
            }
            else
            {
                returnUrl = Request.Form["returnUrl"];
            }
            if (username != null && username != "")
            {
                u = new BLL.Usertable().read_userinfo(username);

                if (u != null)
                {
                    // All five handicaps are blanked first. A parse error or a missing key is
                    // swallowed by the empty catch, so values read before the failure are kept and
                    // the rest stay empty.
                    trays.igHandicap = ""; trays.imlotto10059 = "";
                    trays.GFC = ""; trays.agHandicap = ""; trays.sgwinHandicap = "";
                    if (!string.IsNullOrWhiteSpace(u.ig_tray))
                    {
                        try
                        {
                            Newtonsoft.Json.Linq.JObject savedTray = Newtonsoft.Json.Linq.JObject.Parse(u.ig_tray);
                            trays.igHandicap = savedTray["igHandicap"].ToString();//IG盘口
                            trays.imlotto10059 = savedTray["imlotto10059"].ToString();//IM盘口
                            trays.GFC = savedTray["GFC"].ToString();//GFC盘口
                            trays.agHandicap = savedTray["agHandicap"].ToString();//AG钱包
                            trays.sgwinHandicap = savedTray["sgwinHandicap"].ToString();//SGWIN钱包
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    isok = false;
                    if (u.Agentid > 0 && u.Is_agent && !string.IsNullOrWhiteSpace(u.agentset))//会员有上级 是是代理 并且设置回传
                    {
                        MODEL.Usertable userAgent = new BLL.Usertable().read_userinfo_id(u.Agentid);

                        if (userAgent != null)
                        {
                            // The default agent grade is used unless the upline has its own
                            // agentgradeid, which then selects that grade row by id.
                            string wh = " usertype =2 and is_default=1";
                            if (userAgent.agentgradeid != 0)
                            {
                                wh = "usertype =2 and id = " + userAgent.agentgradeid.ToString();
                            }
                            // A top-level upline agent, with no upline of its own and no agentset,
                            // takes rates from its agent grade row. Any other upline takes them
                            // from its own lowercutproportion row, looked up by username.
                            if (userAgent.Is_agent && userAgent.Agentid == 0 && string.IsNullOrWhiteSpace(userAgent.agentset))
                            {
                                List<MODEL.cutproportion> cts = new CutProportionBll().SelectAllWhere(wh);
                                if (cts == null)
                                {
                                    isok = false;
                                }
                                else
                                {
                                    // Only the first matching grade row is used.
                                    MODEL.cutproportion ct = cts[0];
                                    fs_live = ct.fs_live;
                                    fs_game = ct.fs_game;
                                    fs_fish = ct.fs_fish;
                                    fs_sport = ct.fs_sport;
                                    fs_chess = ct.fs_chess;
                                    fs_lottery = ct.fs_lottery;
                                    fs_sixlottery = ct.fs_sixlottery;
                                    fstype = ct.fstype;
                                    isok = true;
                                }
                            }
                            else
                            {
                                List<MODEL.lowercutproportion> lows = new lowercutproportionBll().GetAllWhere(" username=@username", new System.Data.SqlClient.SqlParameter("@username", (object)userAgent.Username ?? DBNull.Value));
                                if (lows == null)
                                {
                                    isok = false;
                                }
                                else
                                {
                                    // As with grades, only the first row for the upline's username
                                    // is used.
                                    MODEL.lowercutproportion low = lows[0];
                                    fs_live = low.fs_live;
                                    fs_game = low.fs_game;
                                    fs_fish = low.fs_fish;
                                    fs_sport = low.fs_sport;
                                    fs_chess = low.fs_chess;
                                    fs_lottery = low.fs_lottery;
                                    fs_sixlottery = low.fs_sixlottery;
                                    fstype = low.fs_type;
                                    isok = true;
                                }
                            }

                        }
                        else
                        {
                            isok = false;
                        }
                    }
                    //获取会员收款账号
                    BLL.GetMoneyAccount bll = new BLL.GetMoneyAccount();
                    dtaccount = bll.GetAccount(username);//查找会员存在收款账号
                    if (dtaccount == null)//不存在收款账号 重新new DataTable
                    {
                        // The placeholder table has the same three columns the page reads and one
                        // row for each payment type 1 to 3, with an empty account, so the form
                        // shows a blank field for each.
                        dtaccount = new DataTable();
                        dtaccount.Columns.Add("type", Type.GetType("System.String"));
                        dtaccount.Columns.Add("typeName", Type.GetType("System.String"));
                        dtaccount.Columns.Add("account", Type.GetType("System.String"));

                        DataRow zfb = dtaccount.NewRow();//支付宝
                        zfb["type"] = "1";
                        zfb["typeName"] = "支付宝";
                        zfb["account"] = "";
                        dtaccount.Rows.Add(zfb);
                        DataRow wx = dtaccount.NewRow();//微信
                        wx["type"] = "2";
                        wx["typeName"] = "微信";
                        wx["account"] = "";
                        dtaccount.Rows.Add(wx);
                        DataRow qq = dtaccount.NewRow();//QQ钱包
                        qq["type"] = "3";
                        qq["typeName"] = "QQ钱包";
                        qq["account"] = "";
                        dtaccount.Rows.Add(qq);
                    }


                    string myname = Request.Form["myname"];
                    string mypw = Request.Form["password"];
                    string myoutmoneypassword = Request.Form["myoutmoneypassword"];
                    string myphone = Request.Form["myphone"];

                    // When raddagent is not posted, the member's current setting is kept; a posted
                    // value must parse as a Boolean.
                    bool addagent = Request.Form["raddagent"] == null ? u.addagent : Convert.ToBoolean(Request.Form["raddagent"]);

                    string dql_ig = Request.Form["names"];//IG盘口
                    string hf_im = Request.Form["namel"];//IM盘口
                    string gfc = Request.Form["nameg"];//GFC盘口
                    string agHandicap = Request.Form["agHandicap"];//AG钱包
                    string sgwinHandicap = Request.Form["sgwinHandicap"];//SGWIN钱包
                    string usdtAddress = Request.Form["usdtAddress"];//USDT地址
                    string gbWalletAddress = Request.Form["gbWalletAddress"];//GUAVA地址

                    Tray postedTray = new Tray();
                    postedTray.igHandicap = ""; postedTray.imlotto10059 = ""; postedTray.GFC = ""; postedTray.agHandicap = ""; postedTray.sgwinHandicap = "";
                    // A blank value or "W" leaves that handicap empty in the JSON that would be
                    // saved.
                    if (!string.IsNullOrWhiteSpace(dql_ig) && dql_ig != "W")
                        postedTray.igHandicap = dql_ig;
                    if (!string.IsNullOrWhiteSpace(hf_im) && hf_im != "W")
                        postedTray.imlotto10059 = hf_im;
                    if (!string.IsNullOrWhiteSpace(gfc) && gfc != "W")
                        postedTray.GFC = gfc;
                    if (!string.IsNullOrWhiteSpace(agHandicap) && agHandicap != "W")
                        postedTray.agHandicap = agHandicap;
                    if (!string.IsNullOrWhiteSpace(sgwinHandicap) && sgwinHandicap != "W")
                        postedTray.sgwinHandicap = sgwinHandicap;
                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    // The tray is serialized on every request but is stored only if the save below
                    // runs.
                    string trayJson = serializer.Serialize(postedTray);

                    // Convert.ToInt32 on a missing (null) field gives 0, so a plain view yields 0
                    // for both grades; these values matter only when the save runs.
                    int grate_sport = Convert.ToInt32(Request.Form["grate1"]);//更新用户的盘口
                    int grate_agent = Convert.ToInt32(Request.Form["grate2"]);//更新用户盘口代理


                    // All four required fields must be non-empty to save. A plain GET therefore
                    // only renders the loaded data, and msg stays null.
                    if (myname != null && myname != "" && mypw != null && mypw != "" && myoutmoneypassword != null && myoutmoneypassword != "" && myphone != null && myphone != "")
                    {
                        u.Myname = myname;
                        u.Password = mypw;
                        u.Myoutmoneypassword = myoutmoneypassword;
                        u.Myphone = myphone;
                        // Bank details, addresses and grades are taken exactly as posted, even
                        // when empty or absent.
                        u.Mybankname = Request.Form["mybankname"];
                        u.Mybanknum = Request.Form["mybanknum"];
                        u.Mybankaddress = Request.Form["mybankaddress"];
                        u.agentgradeid = grate_agent;
                        u.ptgradeid = grate_sport;
                        u.ig_tray = trayJson;
                        u.addagent = addagent;
                        u.usdtAddress = usdtAddress;
                        u.gbWalletAddress = gbWalletAddress;
                        trays = postedTray;//将写好的盘口赋值给全局变量，html那边生成盘口时可以填充

                        if (!new AdminUserTable().UpdateUserInfo(u))
                        {
                            BLL.Log.add_log("管理员【" + Session["admin"] + "】修改会员【" + u.Username + "】个人资料失败！原因：未知", MODEL.Log.LogType.后台操作会员);
                            msg = "修改失败！";
                        }
                        else
                        {
                            BLL.Log.add_log("管理员【" + Session["admin"] + "】修改了会员【" + u.Username + "】个人资料！", MODEL.Log.LogType.后台操作会员);
                            msg = "修改成功！";
                        }

                    }
                }
                else
                {
                    // An unknown username ends the response with no page content.
                    Response.End();
                }
            }
            else
            {
                // A missing or empty username in the query string ends the response the same way.
                Response.End();
            }
        }
    }
}
