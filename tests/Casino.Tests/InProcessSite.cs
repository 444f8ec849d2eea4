using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using System.Web.SessionState;

namespace Casino.Tests
{
    /// <summary>
    /// Runs a page or handler of the web root in this process, with the session that login.aspx gives the
    /// administrator `admin` or another (pageli, pageids, btns computed through BLL as login does), for the jobs that need
    /// what only login puts in the session. The application lives in its own application domain (web.config of
    /// the web root, its bin/, pages compiled by ASP.NET at run time), kept for the whole test run.
    /// Global.asax and the HTTP modules are not run: only the page or handler itself.
    /// </summary>
    public static class InProcessSite
    {
        [Serializable]
        public sealed class Reply
        {
            public int Status;
            public string Location;
            public string Body;
            public override string ToString() => Status + " " + Location + "\n" + Body;
        }

        static string webRoot;
        /// <summary>The web root; by default 002_Casinoadmin/src/Casino beside Casino.slnx above this assembly.</summary>
        public static string WebRoot { get => webRoot ??= FindWebRoot(); set => webRoot = value; }

        static readonly Lazy<Host> host = new Lazy<Host>(Start, LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Body of the reply to a GET (form == null) or a form POST of virtualPath, e.g. "/admin/hot.aspx", in the
        /// session that login gives the administrator `admin`.
        /// </summary>
        public static string Run(string virtualPath, string query = "", IDictionary<string, string> form = null, string admin = "admin")
            => Send(virtualPath, query, form, admin).Body;

        /// <summary>Status, Location and body of the reply.</summary>
        public static Reply Send(string virtualPath, string query = "", IDictionary<string, string> form = null, string admin = "admin")
            => host.Value.Run(virtualPath, query ?? "", form == null ? null : new Dictionary<string, string>(form), admin);

        /// <summary>
        /// Runs f in the application's domain (its web.config, so BLL and DAL reach the site's database) and returns
        /// its result, which must be serializable. f must capture nothing: pass values through arg.
        /// </summary>
        public static T Call<T>(Func<T> f) => (T)host.Value.Call(f, null);
        public static T Call<TArg, T>(Func<TArg, T> f, TArg arg) => (T)host.Value.Call(f, arg);

        static string FindWebRoot()
        {
            for (var d = new DirectoryInfo(Path.GetDirectoryName(typeof(InProcessSite).Assembly.Location)); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Casino.slnx")))
                    return Path.Combine(d.FullName, "002_Casinoadmin", "src", "Casino");
            throw new DirectoryNotFoundException("Casino.slnx not found above " + typeof(InProcessSite).Assembly.Location);
        }

        // As ApplicationHost.CreateApplicationHost does, except that the host type is loaded from this assembly's
        // own file (nothing is copied into the web root's bin/, which the running site watches) and that compiled
        // pages go to a folder of their own.
        static Host Start()
        {
            var root = Path.GetFullPath(WebRoot).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var id = "casino-tests-" + Guid.NewGuid().ToString("N");
            var dynamicBase = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), id)).FullName;
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(dynamicBase, true); } catch (IOException) { } };
            var setup = new AppDomainSetup
            {
                ApplicationBase = root,
                ApplicationName = id,
                ConfigurationFile = Path.Combine(root, "web.config"),
                PrivateBinPath = Path.Combine(root, "bin"),
                PrivateBinPathProbe = "*",
                DynamicBase = dynamicBase,
                CachePath = dynamicBase,
                DisallowCodeDownload = true,
            };
            var domain = AppDomain.CreateDomain(id, null, setup);
            foreach (var kv in new Dictionary<string, object>
            {
                [".appDomain"] = "*", [".appPath"] = root, [".appVPath"] = "/", [".appId"] = id, [".domainId"] = id,
                [".hostingVirtualPath"] = "/", [".hostingInstallDir"] = Path.GetDirectoryName(typeof(object).Assembly.Location),
                ["DataDirectory"] = Path.Combine(root, "App_Data"), [".:!MonoAspNetHostedApp!:."] = "yes",
            })
                domain.SetData(kv.Key, kv.Value);
            return (Host)domain.CreateInstanceFromAndUnwrap(typeof(Host).Assembly.Location, typeof(Host).FullName);
        }

        /// <summary>Lives in the application's domain.</summary>
        public sealed class Host : MarshalByRefObject
        {
            public Host()
            {
                typeof(HostingEnvironment).GetProperty("IsHosted", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.SetValue(null, true);
                Directory.CreateDirectory(HttpRuntime.CodegenDir);
                System.Web.Security.FormsAuthentication.Initialize();   // else the first ticket is made with other keys than web.config's
            }

            public override object InitializeLifetimeService() => null;

            public object Call(Delegate f, object arg) => f.DynamicInvoke(f.Method.GetParameters().Length == 0 ? null : new[] { arg });

            public Reply Run(string virtualPath, string query, Dictionary<string, string> form, string admin)
            {
                var body = form == null ? null : Encoding.UTF8.GetBytes(string.Join("&",
                    form.Select(kv => HttpUtility.UrlEncode(kv.Key) + "=" + HttpUtility.UrlEncode(kv.Value ?? ""))));
                var wr = new Request(virtualPath.TrimStart('/'), query, body);
                var ctx = new HttpContext(wr) { ApplicationInstance = new HttpApplication() };
                var saved = HttpContext.Current;
                HttpContext.Current = ctx;
                try
                {
                    SessionStateUtility.AddHttpSessionStateToContext(ctx, new HttpSessionStateContainer(
                        Guid.NewGuid().ToString("N"), new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
                        20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
                    try { Login(ctx.Session, admin); }
                    catch (Exception e) { throw new InvalidOperationException("computing the login session failed: " + e); }
                    // As the pipeline does around a handler: lets Response.End end the request by ThreadAbortException.
                    typeof(HttpContext).GetMethod("BeginTimeoutPossible", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(ctx, null);
                    try
                    {
                        var handler = (IHttpHandler)BuildManager.CreateInstanceFromVirtualPath("/" + virtualPath.TrimStart('/'), typeof(IHttpHandler));
                        ctx.Handler = handler;
                        handler.ProcessRequest(ctx);
                    }
                    catch (ThreadAbortException) { Thread.ResetAbort(); }
                    catch (Exception e) // as the site answers an unhandled error (exceptions need not cross domains)
                    {
                        return new Reply { Status = (e as HttpException)?.GetHttpCode() ?? 500, Body = e.ToString() };
                    }
                    ctx.Response.Flush();
                    return new Reply { Status = ctx.Response.StatusCode, Location = ctx.Response.RedirectLocation ?? wr.Location,
                        Body = ctx.Response.ContentEncoding.GetString(wr.Output.ToArray()) };
                }
                finally { HttpContext.Current = saved; }
            }

            // What login.aspx.cs puts in the session after a successful login of the administrator.
            static void Login(HttpSessionState session, string admin)
            {
                int roleId = new BLL.AdminTable().GetAdminRoleId(admin);
                if (roleId <= 0)
                    throw new InvalidOperationException("login refuses " + admin + ": it has no role");
                session["pageli"] = new BLL.JurisRoleInfoBll().GetJurisPage("");
                session["pageids"] = new BLL.JurisRoleInfoBll().GetRolePage(roleId);
                session["btns"] = new BLL.JurisRoleInfoBll().GetRoleBtn(roleId);
                session["admin"] = admin;
                session["Uid"] = admin;
            }
        }

        sealed class Request : SimpleWorkerRequest
        {
            readonly string page, query;
            readonly byte[] body;
            public readonly MemoryStream Output = new MemoryStream();
            public string Location;

            public Request(string page, string query, byte[] body) : base(page, query, TextWriter.Null)
            {
                this.page = page;
                this.query = query;
                this.body = body;
            }

            // SimpleWorkerRequest takes what follows the page's first '/' for path info: the whole path is the file here.
            public override string GetUriPath() => "/" + page;
            public override string GetFilePath() => "/" + page;
            public override string GetPathInfo() => "";
            public override string GetFilePathTranslated() => Path.Combine(GetAppPathTranslated(), page);
            public override string GetRawUrl() => "/" + page + (query == "" ? "" : "?" + query);

            public override string GetHttpVerbName() => body == null ? "GET" : "POST";
            public override string GetKnownRequestHeader(int index)
            {
                switch (index)
                {
                    case HeaderContentType: return body == null ? null : "application/x-www-form-urlencoded; charset=utf-8";
                    case HeaderContentLength: return body?.Length.ToString();
                    case HeaderCookie: return "admin=admin";
                    default: return base.GetKnownRequestHeader(index);
                }
            }
            public override byte[] GetPreloadedEntityBody() => body;
            public override int GetPreloadedEntityBodyLength() => body?.Length ?? 0;
            public override int GetTotalEntityBodyLength() => body?.Length ?? 0;
            public override bool IsEntireEntityBodyIsPreloaded() => true;
            public override int ReadEntityBody(byte[] buffer, int size) => 0;
            public override void SendKnownResponseHeader(int index, string value) { if (index == HeaderLocation) Location = value; }
            public override void SendResponseFromMemory(byte[] data, int length) => Output.Write(data, 0, length);
        }
    }
}
