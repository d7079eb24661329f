// Stand-in for the QQ signature feed server that Qutations.AddFromQQ reads
// (http://taotao.qq.com/v1/qz_first/firstxml?uin=<qq>), which cannot be reached here.
// It listens on 127.0.0.1:<port> as an HTTP proxy: start the site with
// http_proxy=http://127.0.0.1:<port> and every request for a feed is answered with the file
// <folder>/<uin>.xml (404 when there is none), so the feeds are whatever that folder holds.
// Usage: mono QQFeed.exe <port> <folder>
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

class QQFeed
{
    static void Main(string[] args)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://+:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("QQ feed stand-in on port " + args[0] + ", feeds in " + args[1]);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            Match uin = Regex.Match(context.Request.Url.Query, "[?&]uin=([0-9]+)");
            string file = uin.Success ? Path.Combine(args[1], uin.Groups[1].Value + ".xml") : null;
            if (file != null && File.Exists(file))
            {
                byte[] body = File.ReadAllBytes(file);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }
}
