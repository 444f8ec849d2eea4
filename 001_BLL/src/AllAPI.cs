/*
 * Thin entry point to the game platform calls in Boing: both methods forward to it with the same
 * fixed password argument and return its JObject unchanged.
 */
using System.Web;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using ThoughtWorks.QRCode.Codec;


namespace BLL
{
    public class AllAPI
    {
        // 用户注册    username 用户名    platformCode 平台代码
        public JObject register(string username, string platformCode)  
        {
          return Boing.B_Register(platformCode, username, "GAME_PASSWORD_PLACEHOLDER");
        }

        // 用户登录    username 用户名    platformCode 平台代码
        public JObject Login(string username, string platformCode,string GameType,string gameId,string gameName,int isFree,int money,int isMobile) 
        {
           // The argument order differs from this method's parameters. Game type, game name and
           // game id go first, then the free flag, money, platform code, user and mobile flag,
           // with the password last.
           return Boing.B_Login1(GameType,gameName,gameId,isFree,money,platformCode, username, isMobile, "GAME_PASSWORD_PLACEHOLDER");
        }
    }
}
