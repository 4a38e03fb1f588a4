// Stands in for the game's web server (the /webservice/*.aspx calls, the OSS text files, the backup
// server lists, avatar images and the update download), answering from the shared in-memory state.
// Each route is one entry in the table built by the constructor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

namespace Servers
{
    public partial class WebServer
    {
        public class Reply
        {
            public int Status = 200;
            public string ContentType = "application/json; charset=utf-8";
            public byte[] Body;
            public float Seconds;   // the body is sent a byte at a time over this long
        }

        /// <summary>A password or a code is taken from a posted form only, never from the URL.</summary>
        static readonly string[] FormOnly = { "pwd", "newpass", "confirms" };
        readonly ServerState state;
        readonly Dictionary<string, Func<NameValueCollection, Reply>> routes = new Dictionary<string, Func<NameValueCollection, Reply>>(StringComparer.OrdinalIgnoreCase);
        HttpListener listener;
        public int Port { get; private set; }

        public WebServer(ServerState state)
        {
            this.state = state;
            routes["/webservice/PhoneRegwebservice.aspx"] = Register;
            routes["/webservice/forgetPassword.aspx"] = ForgetPassword;
            routes["/webservice/weixinLogin.aspx"] = WeixinLogin;
            routes["/webservice/applepay.aspx"] = q => Json(Obj("code", 1, "msg", "支付未完成"));
            routes["/oss/DiamondTip.txt"] = q => new Reply { ContentType = "text/plain; charset=gb2312", Body = Wire.Gbk.GetBytes("钻石请联系群主或代理购买。\n创建房间时扣除钻石，房间解散未开局不扣钻石。") };
            routes["/xueliu/login.txt"] = q => ServerList("CHANGEME");                                          // LoginManager's key
            routes["/xueliu/gameserver_" + ServerState.ServerId % 100 + ".txt"] = q => ServerList("DES_KEY_PLACEHOLDER");  // RoomOperateManager's key
            routes["/download/lorlelix.apk"] = q => new Reply { ContentType = "application/octet-stream", Body = Encoding.ASCII.GetBytes("stand-in apk"), Seconds = state.ApkSeconds };
            AddRecordsRoutes();
            AddLobbyRoutes();
        }

        public void Start(int port)
        {
            Port = port != 0 ? port : StandInServers.FreePort();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "WebServer" }.Start();
        }

        public void Stop()
        {
            try { listener.Close(); } catch (Exception) { }
        }

        void Accept()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            try
            {
                NameValueCollection q = HttpUtility.ParseQueryString(ctx.Request.Url.Query, Encoding.UTF8);
                foreach (string secret in FormOnly) q.Remove(secret);
                if (ctx.Request.HasEntityBody)
                    using (StreamReader sr = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        q.Add(HttpUtility.ParseQueryString(sr.ReadToEnd(), Encoding.UTF8));
                string path = ctx.Request.Url.AbsolutePath;
                Func<NameValueCollection, Reply> route;
                Reply reply = routes.TryGetValue(path, out route) ? route(q)
                    : path.StartsWith("/face/", StringComparison.OrdinalIgnoreCase) ? Face()
                    : new Reply { Status = 404, ContentType = "text/plain", Body = Encoding.ASCII.GetBytes("not found") };
                ctx.Response.StatusCode = reply.Status;
                ctx.Response.ContentType = reply.ContentType;
                ctx.Response.ContentLength64 = reply.Body.Length;
                if (reply.Seconds <= 0) ctx.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                else for (int i = 0; i < reply.Body.Length; i++)
                    {
                        ctx.Response.OutputStream.Write(reply.Body, i, 1);
                        Thread.Sleep((int)(reply.Seconds * 1000 / reply.Body.Length));
                    }
            }
            catch (Exception e) { Console.WriteLine("[web] " + e.Message); }
            try { ctx.Response.Close(); } catch (Exception) { }
        }

        // ---- routes

        Reply Register(NameValueCollection q)
        {
            string name = (q["accounts"] ?? "").Trim(), pwd = q["pwd"] ?? "";
            if (name.Length == 0 || pwd.Length == 0) return Json(Obj("code", 1, "msg", "帐号和密码不能为空"));
            if (Wire.Gbk.GetByteCount(name) > 31) return Json(Obj("code", 2, "msg", "帐号太长"));
            if (state.AddAccount(name, pwd) == null) return Json(Obj("code", 3, "msg", "该帐号已被注册"));
            return Json(Obj("code", 0, "msg", "注册成功"));
        }

        Reply ForgetPassword(NameValueCollection q)
        {
            string name = q["accounts"] ?? "";
            Account a = state.Find(name);
            if (a == null) return Json(Obj("code", 1, "msg", "该帐号不存在", "arrays", 0));
            if (q["type"] == "1") return Json(Obj("code", 0, "msg", "验证码已发送", "arrays", state.NewSmsCode(a.Name)));
            int id;
            int.TryParse(q["smsid"], out id);
            lock (state)
            {
                KeyValuePair<string, string> sms;
                if (!state.SmsCodes.TryGetValue(id, out sms) || sms.Key != a.Name || sms.Value != (q["confirms"] ?? "").Trim())
                    return Json(Obj("code", 2, "msg", "验证码错误", "arrays", id));
                if (string.IsNullOrEmpty(q["newpass"])) return Json(Obj("code", 3, "msg", "请输入新密码", "arrays", id));
                a.PasswordMd5 = ServerState.Md5(q["newpass"].Trim());
                state.SmsCodes.Remove(id);
            }
            return Json(Obj("code", 0, "msg", "密码修改成功", "arrays", id));
        }

        Reply WeixinLogin(NameValueCollection q)
        {
            string code = q["code"];
            if (string.IsNullOrEmpty(code)) return Json(Obj("code", 1, "msg", "缺少code", "unionid", "", "headimgurl", ""));
            string unionid = "wx" + ServerState.Md5(code).Substring(0, 16);
            Account a = state.Find(unionid) ?? state.AddAccount(unionid, ServerState.Md5(unionid), "微信用户" + unionid.Substring(2, 4)) ?? state.Find(unionid);
            return Json(Obj("code", 0, "msg", "", "unionid", unionid, "headimgurl", state.FaceUrl(a)));
        }

        /// <summary>A server list naming the backup address: Base64 of DES-CBC whose key and IV are the key's first 8 characters.</summary>
        Reply ServerList(string key)
        {
            using (DES des = DES.Create())
            {
                des.Key = des.IV = Encoding.ASCII.GetBytes(key.Substring(0, 8));
                byte[] plain = Encoding.UTF8.GetBytes(state.BackupHost);
                return new Reply { ContentType = "text/plain", Body = Encoding.ASCII.GetBytes(Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length))) };
            }
        }

        static Reply Face()
        {
            // the start and end markers of a JPEG file; the client only stores the bytes
            return new Reply { ContentType = "image/jpeg", Body = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x10, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 0xFF, 0xD9 } };
        }

        // ---- JSON (ints stay JSON ints, as the client's LitJson casts need)

        public static Dictionary<string, object> Obj(params object[] kv)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            return d;
        }

        public static Reply Json(object value)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, value);
            return new Reply { Body = Encoding.UTF8.GetBytes(sb.ToString()) };
        }

        static void Write(StringBuilder sb, object v)
        {
            if (v == null) sb.Append("null");
            else if (v is string s)
            {
                sb.Append('"');
                foreach (char ch in s)
                    if (ch == '"' || ch == '\\') sb.Append('\\').Append(ch);
                    else if (ch < ' ') sb.Append("\\u").Append(((int)ch).ToString("x4"));
                    else sb.Append(ch);
                sb.Append('"');
            }
            else if (v is bool b) sb.Append(b ? "true" : "false");
            else if (v is IDictionary<string, object> d)
            {
                sb.Append('{');
                bool first = true;
                foreach (KeyValuePair<string, object> p in d)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, p.Key);
                    sb.Append(':');
                    Write(sb, p.Value);
                }
                sb.Append('}');
            }
            else if (v is IEnumerable e)
            {
                sb.Append('[');
                bool first = true;
                foreach (object o in e) { if (!first) sb.Append(','); first = false; Write(sb, o); }
                sb.Append(']');
            }
            else sb.Append(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
