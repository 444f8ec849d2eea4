/*
 * Pulls bet records for every platform over a time range and stores them. Both Page_Load and the
 * button default to the last five hours. The button logs the start, calls dataCollection and puts
 * the outcome text in message. dataCollection asks Boing.getRecordAll for the records and sends a
 * non-empty list to Insert. Insert first parses every record into a list and only then adds each
 * one with AddData, reporting the count and the time taken.
 */
using BLL;
using MODEL;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Casino.admin
{
    public partial class betRecordCollect : System.Web.UI.Page
    {
        protected string start;
        protected string end;
        protected string message;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.start = this.Request.Form["starttime"];
            this.end = this.Request.Form["endtime"];
            // Each bound defaults on its own: start to five hours ago and end to now.
            if (this.start == null || this.start == "")
            {
                this.start = DateTime.Now.AddHours(-5.0).ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (this.end == null || this.end == "")
            {

                this.end = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

        }
        protected void btn_collect_Click(object sender, EventArgs e)
        {
            // Re-reads the form and applies the same defaults that Page_Load already used.
            start = Request.Form["starttime"];
            end = Request.Form["endtime"];
            if (start == null || start == "")
            {
                start = DateTime.Now.AddHours(-5.0).ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (end == null || end == "")
            {

                end = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            try
            {
                BLL.Log.add_log(string.Format("手动获取全部平台游戏记录开始时间{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), MODEL.Log.LogType.后台真人相关);
                // Any exception from fetching or parsing is logged and shown in message; Insert
                // catches its own errors.
                message = dataCollection(this.start, this.end);
            }
            catch (Exception ex)
            {
                BLL.Log.add_log(string.Format("手动获取全部平台游戏记录发生异常{0}", ex), MODEL.Log.LogType.后台真人相关);
                message = "获取游戏记录时发生异常" + ex.Message;
            }
        }
        //获取数据并添加到数据库
        private string dataCollection(string startTime, string endTime)
        {
            // Returned as it stands when the call yields null, or when the list is empty.
            string back = "未获取到数据!";
            //采集波音
            JObject boing = Boing.getRecordAll(2, startTime, endTime, "1", "2000");
            if (boing != null)
            {
                // A Code of "-1" is treated as an error, and its lower-case "message" field is
                // shown if it is non-empty.
                if (boing["Code"].ToString() != "-1")
                {
                    // Data is written out and parsed again as an array; if Data is not an array
                    // this throws, and the button handler catches it.
                    JArray boingJA = JArray.Parse(boing["Data"].ToString(Newtonsoft.Json.Formatting.None));
                    if (boingJA.Count > 0)
                    {
                        BLL.Log.add_log(string.Format("成功获取全部平台游戏记录，共计{0}条", boingJA.Count), MODEL.Log.LogType.后台真人相关);
                        back = Insert(boingJA);
                    }
                }
                else {
                    if (!string.IsNullOrEmpty(boing["message"].ToString()))
                    {
                        back = boing["message"].ToString();
                    }
                    else
                    {
                        back = "未获取到数据";
                    }
                }
            }
            return back;
        }
        protected string Insert(JArray jlist)
        {
            string back = "";
            List<MODEL.GetApiData> li = new List<MODEL.GetApiData>();
            try
            {
                #region


                // Every record is parsed before anything is added, so one bad field fails the
                // whole batch with nothing stored.
                foreach (var jO in jlist)
                {
                    string billno = jO["gameOrderId"].ToString();//投注号
                    string username = jO["playerId"].ToString();//会员账号
                    string platformType = jO["platType"].ToString();//游戏平台
                    string gameType = jO["gameType"].ToString();//游戏分类
                    string betAmount = jO["betAmount"].ToString();//投注金额
                    string validBetAmount = jO["validAmount"].ToString();//有效投注额
                    string netAmount = jO["settledAmount"].ToString();//派彩金额
                    string gameName = jO["gameName"].ToString();//游戏名称
                    string beginTime = jO["betTime"].ToString();//投注时间
                    string status = jO["status"].ToString();//投注状态
                    string betContent = jO["betContent"].ToString();//下注详情

                    li.Add(new MODEL.GetApiData
                    {
                        BillNo = billno,
                        PlayerName = username,
                        PlatformType = platformType,
                        GameType = gameName,
                        BetAmount = float.Parse(betAmount),
                        ValidBetAmount = float.Parse(validBetAmount),
                        NetAmount = float.Parse(netAmount),
                        Game = short.Parse(gameType),
                        ReGameType = short.Parse(gameType),
                        BetContent = betContent,
                        BetTime = DateTime.Parse(beginTime),
                        UserName = username,
                        ReFlag = true,
                        status = int.Parse(status),
                    });
                }
                #endregion
                //添加数据

                DateTime dt1 = DateTime.Now;

                // A failure part way through leaves the records already added in place, and the
                // error text replaces the success message.
                foreach (MODEL.GetApiData g in li)
                {
                    BLL.GetApiData.AddData(g, MODEL.GetApiData.GameBigName.所有游戏);

                }
                DateTime dt2 = DateTime.Now;
                TimeSpan ts = dt2 - dt1;
                // The duration is the TimeSpan's default text, covering only the add loop.
                back = "成功采集到" + li.Count + "条数据，耗时：" + ts;


            }
            catch (Exception ex)
            {
                back = "插入数据到表时失败" + ex.Message;
            }

            return back;
        }
    }
}
