using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace BraneLio.Tests
{
    /// <summary>
    /// The site started by the README's start command (start.sh) on a free port, from a copy of web/
    /// with its own database; stopped when the tests end.
    /// </summary>
    public class Site : IDisposable
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../.."));
        public readonly string WebDir;
        readonly string dir;
        public readonly int Port;
        public readonly string ShutdownLog;
        public readonly string FeedDir;
        readonly Process feed;
        readonly Process process;

        public Site()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            dir = Path.Combine(Path.GetTempPath(), "branelio-site-" + Port);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            WebDir = Path.Combine(dir, "web");
            Directory.CreateDirectory(dir);
            Run("cp", "-r \"" + Path.Combine(Root, "web") + "\" \"" + dir + "\"");
            Run("rm", "-rf \"" + Path.Combine(WebDir, "App_Data/BraneLio.db") + "\" \"" + Path.Combine(WebDir, "Cache") + "\"");
            // The QQ feed stand-in, reached by the site through http_proxy.
            FeedDir = Path.Combine(dir, "feeds");
            Directory.CreateDirectory(FeedDir);
            int feedPort = Port > 60000 ? Port - 2000 : Port + 2000;
            feed = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Root, "stubs/qqfeed/bin/QQFeed.exe") + "\" " + feedPort + " \"" + FeedDir + "\"") { UseShellExecute = false });
            var info = new ProcessStartInfo("bash", "\"" + Path.Combine(Root, "start.sh") + "\"") { UseShellExecute = false };
            info.EnvironmentVariables["PORT"] = Port.ToString();
            info.EnvironmentVariables["FCGI_PORT"] = (Port > 60000 ? Port - 1000 : Port + 1000).ToString();
            info.EnvironmentVariables["WEB_DIR"] = WebDir;
            info.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + feedPort;
            info.EnvironmentVariables["RUN_DIR"] = Path.Combine(dir, "run");
            info.EnvironmentVariables["BRANELIO_SHUTDOWN_LOG"] = ShutdownLog = Path.Combine(dir, "shutdown.log");
            process = Process.Start(info);
            var client = NewClient();
            for (int i = 0; i < 120; i++)
            {
                try
                {
                    if (client.Get("/Error.aspx?url=up").Status == HttpStatusCode.OK)
                    {
                        // Pages are not cached unless a test turns caching on, so each test sees the data it wrote.
                        Sql("update BraneLio_Setup set CacheTime=0");
                        return;
                    }
                }
                catch (Exception) { }
                Thread.Sleep(1000);
            }
            throw new Exception("site did not start");
        }

        public string Db { get { return Path.Combine(WebDir, "App_Data/BraneLio.db"); } }

        /// <summary>Runs SQL on the site's database with the sqlite3 CLI, returning what it prints.</summary>
        public string Sql(string sql)
        {
            return Run("sqlite3", "\"" + Db + "\" \"" + sql.Replace("\"", "\\\"") + "\"").Trim();
        }

        public Client NewClient()
        {
            return new Client("http://127.0.0.1:" + Port);
        }

        public Client Admin()
        {
            var c = NewClient();
            var r = c.Post("/Admin/Login.aspx", new Dictionary<string, string> { { "username", "admin" }, { "password", "admin" } });
            Assert.Equal(HttpStatusCode.Found, r.Status);
            return c;
        }

        static string Run(string file, string args)
        {
            var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true });
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        public void Dispose()
        {
            Run("kill", "-TERM " + process.Id);
            process.WaitForExit(10000);
            feed.Kill();
            Directory.Delete(dir, true);
        }
    }

    /// <summary>Helpers the HTTP tests share.</summary>
    public static class Forms
    {
        public static Dictionary<string, string> Form(params string[] pairs)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i + 1 < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>A PNG picture of the given size, as upload content.</summary>
        public static ByteArrayContent Png(int w, int h)
        {
            using (var bmp = new System.Drawing.Bitmap(w, h))
            using (var ms = new MemoryStream())
            {
                using (var g = System.Drawing.Graphics.FromImage(bmp)) g.Clear(System.Drawing.Color.SteelBlue);
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return new ByteArrayContent(ms.ToArray());
            }
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }

    public class Response
    {
        public HttpStatusCode Status;
        public string Body;
        public string Location;
        public HttpResponseMessage Message;
    }

    /// <summary>A visitor: one cookie jar, no automatic redirects.</summary>
    public class Client
    {
        readonly HttpClient http;

        public Client(string baseUrl)
        {
            var handler = new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() };
            http = new HttpClient(handler) { BaseAddress = new Uri(baseUrl), Timeout = TimeSpan.FromSeconds(120) };
        }

        public Response Get(string path, string range = null, string referer = null)
        {
            var req = new HttpRequestMessage(HttpMethod.Get, path);
            if (range != null) req.Headers.Add("Range", range);
            if (referer != null) req.Headers.Referrer = new Uri(http.BaseAddress, referer);
            return Send(req);
        }

        /// <summary>Gets the page, following redirects as a browser would.</summary>
        public Response Open(string url)
        {
            var r = Get(url);
            for (int i = 0; i < 5 && r.Location != null; i++)
                r = Get(new Uri(r.Message.RequestMessage.RequestUri, r.Location).ToString());
            return r;
        }

        public Response Post(string path, Dictionary<string, string> form)
        {
            return Send(new HttpRequestMessage(HttpMethod.Post, path) { Content = new FormUrlEncodedContent(form) });
        }

        /// <summary>
        /// A WebForms postback: loads the page, keeps its hidden fields, ticks the row checkboxes
        /// of the rows that contain each of <paramref name="rowTexts"/>, and submits with the given fields.
        /// </summary>
        public Response PostBack(string path, Dictionary<string, string> fields, params string[] rowTexts)
        {
            return PostBack(path, Get(path).Body, fields, rowTexts);
        }

        /// <summary>The same postback from a page already loaded.</summary>
        public Response PostBack(string path, string page, Dictionary<string, string> fields, params string[] rowTexts)
        {
            var form = new Dictionary<string, string>();
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            foreach (System.Text.RegularExpressions.Match row in System.Text.RegularExpressions.Regex.Matches(page, "<tr[^>]*>(.*?)</tr>", System.Text.RegularExpressions.RegexOptions.Singleline))
                foreach (string text in rowTexts)
                    if (row.Value.Contains(text))
                    {
                        var box = System.Text.RegularExpressions.Regex.Match(row.Value, "<input name=\"([^\"]+ItemCheckBox)\"");
                        if (box.Success) form[box.Groups[1].Value] = "on";
                    }
            foreach (var f in fields) form[f.Key] = f.Value;
            return Post(path, form);
        }

        public Response Send(HttpRequestMessage req)
        {
            var res = http.SendAsync(req).Result;
            return new Response
            {
                Status = res.StatusCode,
                Body = res.Content.ReadAsStringAsync().Result,
                Location = res.Headers.Location == null ? null : res.Headers.Location.ToString(),
                Message = res
            };
        }
    }
}
