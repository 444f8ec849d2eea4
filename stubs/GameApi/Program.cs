// A stand-in for the game platform's HTTP API, the server that BiService.BoingService and BLL.Boing call.
// GET /Api/<Name>?parameter=<Base64 DES-CBC of "k1=v1&k2=v2", Key=IV=ASCII(key)>&sn=<merchant>. It keeps a wallet per
// member and platform, records transfers and bets, and answers in the platform's JSON shapes (code 10000 = success).
// Bets come from a tester: /Test/PlaceBet. Notices: /Test/Bulletin. State is kept in memory and, with --data, in a file.
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;

namespace GameApi
{
    class Wallet { public string userName, platformCode, userPassWord; public decimal balance; public bool online; public string created; }
    class TransferRecord { public string orderNo, userName, platformCode, type, time; public decimal amount, beforeBalance, afterBalance; }
    class Bet
    {
        public string gameOrderId, playerId, platType, gameName, betTime, betContent;
        public short gameType;
        public decimal betAmount, validAmount, settledAmount;
        public int status;
        public long seq;
    }
    class Bulletin { public int Id; public string NoticeContent, CreateTime; }
    class Recharge { public string orderNo, currency, platType, coinNetwork, time; public decimal balance; }
    class State
    {
        public List<Wallet> wallets = new();
        public List<TransferRecord> transfers = new();
        public List<Bet> bets = new();
        public List<Bulletin> bulletins = new();
        public List<Recharge> recharges = new();
        public long seq, syncCursor, syncFrom, syncTo;
    }

    static class Program
    {
        static readonly JsonSerializerOptions Json = new() { IncludeFields = true };
        static readonly string[] Currencies = { "CNY", "THB", "PHP", "VND", "MYR" };
        static readonly string[] CoinNetworks = { "TRC20", "ERC20" };
        const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        static State S = new();
        static string key = "12345678", dataFile;
        static bool changed;

        static void Main(string[] args)
        {
            int port = 18080;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataFile = args[i + 1];
                else if (args[i] == "--key") key = args[i + 1];
            }
            if (dataFile != null && File.Exists(dataFile)) S = JsonSerializer.Deserialize<State>(File.ReadAllText(dataFile), Json);
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"game platform stand-in on http://127.0.0.1:{port}/");
            while (true)
            {
                var ctx = listener.GetContext();
                string body;
                changed = false;
                try { body = Handle(ctx.Request, ctx.Response); }
                catch (Exception e) { body = Err(10099, e.Message); }
                if (changed && dataFile != null) { File.WriteAllText(dataFile + ".tmp", JsonSerializer.Serialize(S, Json)); File.Move(dataFile + ".tmp", dataFile, true); }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes);
                ctx.Response.Close();
            }
        }

        static string Handle(HttpListenerRequest req, HttpListenerResponse resp)
        {
            var p = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var plain = HttpUtility.ParseQueryString(req.Url.Query);
            if (req.HasEntityBody) plain.Add(HttpUtility.ParseQueryString(new StreamReader(req.InputStream).ReadToEnd()));
            foreach (string k in plain.AllKeys) if (k != null) p[k.Trim()] = plain[k];
            string parameter = p.GetValueOrDefault("parameter");
            if (!string.IsNullOrEmpty(parameter))
            {
                string text;
                try { text = Decrypt(parameter.Replace(' ', '+')); }
                catch (Exception) { return Err(10001, "parameter解密失败"); }
                foreach (string pair in text.Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0) p[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1);
                }
            }
            string path = req.Url.AbsolutePath.TrimEnd('/');
            string plat = V(p, "platformCode"), user = V(p, "userName");
            switch (path.ToLowerInvariant())
            {
                case "/api/register": return Register(plat, user, V(p, "userPassWord"));
                case "/api/getbalance":
                    return Ok(Find(user, plat)?.balance ?? 0);
                case "/api/getbalanceall":
                case "/api/platformbalance":
                    return Ok(Sums(S.wallets.Where(w => Same(w.userName, user))));
                case "/api/businessbalance": return Ok(Sums(S.wallets));
                case "/api/transfer":
                    {
                        var (code, msg, data) = Transfer(plat, user, V(p, "type"), V(p, "credit"), V(p, "orderNo"));
                        return code == 10000 ? Ok(data) : Err(code, msg);
                    }
                case "/api/wallettransfer":
                    {
                        var (code, msg, data) = Transfer(plat == "" ? "WALLET" : plat, user, V(p, "type"), V(p, "amount"), V(p, "orderNo"));
                        return JsonSerializer.Serialize(new { statusCode = code == 10000 ? "01" : "00", message = msg, data });
                    }
                case "/api/onetouchtransfer": return OneTouchTransfer(user);
                case "/api/creditchangerecordlist":
                    {
                        DateTime? start = Time(V(p, "StartTime")), end = Time(V(p, "EndTime"));
                        return Ok(S.transfers.Where(t => (plat == "" || Same(t.platformCode, plat)) && In(DateTime.Parse(t.time), start, end)));
                    }
                case "/api/getbulletinlist": return JsonSerializer.Serialize(Enumerable.Reverse(S.bulletins), Json);
                case "/api/login": return Login(p, plat, user);
                case "/api/loginout":
                    {
                        var w = Find(user, plat);
                        if (w == null) return Err(10003, "会员不存在");
                        w.online = false; changed = true;
                        return Ok(new { w.userName, w.platformCode, w.online });
                    }
                case "/api/getloginurl":
                    {
                        if (Find(user, plat) == null) return JsonSerializer.Serialize(new { statusCode = "00", message = "会员不存在" });
                        string q = $"platformCode={plat}&userName={user}&userPassWord={V(p, "userPassWord")}&gameType={V(p, "gameType")}&gameName={V(p, "gameName")}&gameId={V(p, "gameId")}&devices={V(p, "isMobile")}&userType={V(p, "userType")}";
                        string url = $"http://{req.Url.Authority}/Api/Login?parameter={HttpUtility.UrlEncode(Encrypt(q))}&sn={V(p, "sn")}";
                        return JsonSerializer.Serialize(new { statusCode = "01", message = url });
                    }
                case "/api/refreshquota":
                    {
                        decimal recharged = S.recharges.Sum(r => r.balance), credit = S.wallets.Sum(w => w.balance);
                        return Ok(new { quota = recharged - credit, recharged, credit });
                    }
                case "/api/getrechargeconfig":
                    {
                        string currency = V(p, "currency").ToUpperInvariant();
                        if (!Currencies.Contains(currency)) return Err(10002, "不支持的币种");
                        return Ok(CoinNetworks.Select(n => new { currency, platType = "USDT", coinNetwork = n }));
                    }
                case "/api/merchantrecharge": return MerchantRecharge(p);
                case "/api/getmerchantreportall": return ReportAll(p);
                case "/api/getmerchantreport":
                case "/v1/user/record":
                    {
                        DateTime? start = Time(V(p, "StartTime")), end = Time(V(p, "EndTime"));
                        var all = S.bets.Where(b => (plat == "" || Same(b.platType, plat)) && In(DateTime.Parse(b.betTime), start, end)).ToList();
                        int page = Math.Max(1, Int(V(p, "PageIndex"), 1)), size = Math.Max(1, Int(V(p, "PageSize"), 50));
                        return JsonSerializer.Serialize(new { code = 10000, message = "success", TotalCount = all.Count, data = all.Skip((page - 1) * size).Take(size) }, Json);
                    }
                case "/test/placebet": return PlaceBet(p, plat, user);
                case "/test/bulletin":
                    {
                        if (V(p, "content") == "") return Err(10002, "content不能为空");
                        var b = new Bulletin { Id = S.bulletins.Count + 1, NoticeContent = V(p, "content"), CreateTime = DateTime.Now.ToString(TimeFormat) };
                        S.bulletins.Add(b); changed = true;
                        return Ok(b);
                    }
            }
            resp.StatusCode = 404;
            return Err(404, "接口不存在: " + path);
        }

        static string Register(string plat, string user, string password)
        {
            if (plat == "" || user == "") return Err(10002, "platformCode和userName不能为空");
            var w = Find(user, plat);
            if (w == null)
            {
                w = new Wallet { userName = user, platformCode = plat, userPassWord = password, created = DateTime.Now.ToString(TimeFormat) };
                S.wallets.Add(w); changed = true;
            }
            return Ok(new { w.userName, w.platformCode, w.balance });
        }

        static (int code, string msg, object data) Transfer(string plat, string user, string type, string credit, string orderNo)
        {
            var w = Find(user, plat);
            if (w == null) return (10003, "会员不存在", null);
            if (!decimal.TryParse(credit, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal amount) || amount <= 0) return (10005, "金额错误", null);
            bool isIn = string.Equals(type, "IN", StringComparison.OrdinalIgnoreCase);
            if (!isIn && !string.Equals(type, "OUT", StringComparison.OrdinalIgnoreCase)) return (10002, "type必须为IN或OUT", null);
            if (!isIn && amount > w.balance) return (10004, "余额不足", null);
            var t = Record(w, isIn ? "IN" : "OUT", amount, orderNo == "" ? "T" + (++S.seq) : orderNo);
            return (10000, "success", new { t.orderNo, balance = w.balance });
        }

        static TransferRecord Record(Wallet w, string type, decimal amount, string orderNo)
        {
            var t = new TransferRecord { orderNo = orderNo, userName = w.userName, platformCode = w.platformCode, type = type, amount = amount, beforeBalance = w.balance, time = DateTime.Now.ToString(TimeFormat) };
            w.balance += type == "IN" ? amount : -amount;
            t.afterBalance = w.balance;
            S.transfers.Add(t); changed = true;
            return t;
        }

        static string OneTouchTransfer(string user)
        {
            var mine = S.wallets.Where(w => Same(w.userName, user)).ToList();
            if (mine.Count == 0) return Err(10003, "会员不存在");
            decimal sum = 0;
            foreach (var w in mine.Where(w => w.balance > 0)) { sum += w.balance; Record(w, "OUT", w.balance, "OT" + (++S.seq)); }
            return Ok(sum);
        }

        static string Login(Dictionary<string, string> p, string plat, string user)
        {
            var w = Find(user, plat);
            if (w == null && V(p, "userType") != "4") return Err(10003, "会员不存在");
            if (w != null) { w.online = true; changed = true; }
            return Ok(new { platformCode = plat, userName = user, balance = w?.balance ?? 0, gameType = V(p, "gameType"), gameName = V(p, "gameName"), gameId = V(p, "gameId"), devices = V(p, "devices") });
        }

        static string MerchantRecharge(Dictionary<string, string> p)
        {
            string currency = V(p, "currency").ToUpperInvariant();
            if (!Currencies.Contains(currency)) return Err(10002, "不支持的币种");
            if (!CoinNetworks.Contains(V(p, "coinNetwork"))) return Err(10002, "不支持的网络");
            if (!decimal.TryParse(V(p, "balance"), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal balance) || balance <= 0) return Err(10005, "金额错误");
            var r = new Recharge { orderNo = "R" + (++S.seq), currency = currency, balance = balance, platType = V(p, "platType"), coinNetwork = V(p, "coinNetwork"), time = DateTime.Now.ToString(TimeFormat) };
            S.recharges.Add(r); changed = true;
            return Ok(r);
        }

        // syncType 1: bets added or changed since the previous syncType-1 pull (page 1 moves the cursor, later pages keep
        // its range); syncType 2: bets placed between startTime and endTime.
        static string ReportAll(Dictionary<string, string> p)
        {
            int page = Math.Max(1, Int(V(p, "pageIndex"), 1)), size = Math.Max(1, Int(V(p, "pageSize"), 50));
            IEnumerable<Bet> q;
            if (Int(V(p, "syncType"), 1) == 1)
            {
                if (page == 1) { S.syncFrom = S.syncCursor; S.syncTo = S.syncCursor = S.seq; changed = true; }
                q = S.bets.Where(b => b.seq > S.syncFrom && b.seq <= S.syncTo);
            }
            else
            {
                DateTime? start = Time(V(p, "startTime")), end = Time(V(p, "endTime"));
                q = S.bets.Where(b => In(DateTime.Parse(b.betTime), start, end));
            }
            var all = q.OrderBy(b => b.seq).ToList();
            return Ok(new { total = all.Count, list = all.Skip((page - 1) * size).Take(size) });
        }

        // A tester's bet: moves the member's wallet on that platform by winLoss. Given an existing gameOrderId, it
        // settles that bet again (new winLoss/status/validAmount), so the next pull delivers the change.
        static string PlaceBet(Dictionary<string, string> p, string plat, string user)
        {
            var w = Find(user, plat);
            if (w == null) return Err(10003, "会员不存在");
            if (!decimal.TryParse(V(p, "winLoss") == "" ? "0" : V(p, "winLoss"), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal winLoss)) return Err(10005, "winLoss错误");
            var bet = S.bets.Find(b => b.gameOrderId == V(p, "gameOrderId") && Same(b.platType, plat));
            if (bet == null)
            {
                if (!decimal.TryParse(V(p, "betAmount"), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal amount) || amount <= 0) return Err(10005, "betAmount错误");
                if (amount > w.balance) return Err(10004, "余额不足");
                if (!short.TryParse(V(p, "gameType") == "" ? "1" : V(p, "gameType"), out short gameType)) return Err(10002, "gameType错误");
                DateTime betTime = V(p, "betTime") == "" ? DateTime.Now : DateTime.Parse(V(p, "betTime"), CultureInfo.InvariantCulture);
                bet = new Bet { gameOrderId = V(p, "gameOrderId") == "" ? w.platformCode + (S.seq + 1) : V(p, "gameOrderId"), playerId = w.userName, platType = w.platformCode, gameType = gameType, gameName = V(p, "gameName") == "" ? w.platformCode : V(p, "gameName"), betAmount = amount, betTime = betTime.ToString(TimeFormat), betContent = V(p, "betContent") };
            }
            if (winLoss < -bet.betAmount) return Err(10005, "winLoss不能小于-betAmount");
            if (w.balance + winLoss - bet.settledAmount < 0) return Err(10004, "余额不足");
            if (!S.bets.Contains(bet)) S.bets.Add(bet);
            w.balance += winLoss - bet.settledAmount;
            bet.settledAmount = winLoss;
            bet.status = Int(V(p, "status"), winLoss > 0 ? 1 : winLoss < 0 ? 2 : 5);
            bet.validAmount = decimal.TryParse(V(p, "validAmount"), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal valid) ? valid : bet.status == 5 ? 0 : bet.betAmount;
            bet.seq = ++S.seq; changed = true;
            return Ok(new { bet.gameOrderId, bet.playerId, bet.platType, bet.gameType, bet.gameName, bet.betAmount, bet.validAmount, bet.settledAmount, bet.betTime, bet.status, bet.betContent, balance = w.balance });
        }

        static Wallet Find(string user, string plat) => S.wallets.Find(w => Same(w.userName, user) && Same(w.platformCode, plat));
        static JsonObject Sums(IEnumerable<Wallet> ws)
        {
            var o = new JsonObject();
            foreach (var g in ws.GroupBy(w => w.platformCode, StringComparer.OrdinalIgnoreCase)) o[g.Key.ToUpperInvariant()] = g.Sum(w => w.balance);
            return o;
        }
        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        static string V(Dictionary<string, string> p, string k) => p.GetValueOrDefault(k) ?? "";
        static int Int(string s, int def) => int.TryParse(s, out int n) ? n : def;
        static bool In(DateTime t, DateTime? start, DateTime? end) => (start == null || t >= start) && (end == null || t <= end);

        // Unix seconds (as the code sends them), "yyyy-MM-ddTHH:mm:ss" or "yyyy-MM-dd HH:mm:ss"; empty means no bound.
        static DateTime? Time(string s)
        {
            if (s.Trim() == "") return null;
            if (long.TryParse(s, out long n)) return DateTimeOffset.FromUnixTimeSeconds(n).LocalDateTime;
            return DateTime.Parse(s, CultureInfo.InvariantCulture);
        }

        static string Ok(object data) => JsonSerializer.Serialize(new { code = 10000, message = "success", data }, Json);
        static string Err(int code, string msg) => JsonSerializer.Serialize(new { code, message = msg, data = msg });

        static DES Des()
        {
            var des = DES.Create();
            des.Key = des.IV = Encoding.ASCII.GetBytes(key);
            return des;
        }
        static string Decrypt(string base64)
        {
            using var des = Des();
            byte[] b = Convert.FromBase64String(base64);
            return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(b, 0, b.Length));
        }
        static string Encrypt(string text)
        {
            using var des = Des();
            byte[] b = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(b, 0, b.Length));
        }
    }
}
