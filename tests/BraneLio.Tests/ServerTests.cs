using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace BraneLio.Tests
{
    /// <summary>Server information and control (JOBS A2) on the Windows API stand-in, without ending the site.</summary>
    [Collection("site")]
    public class ServerTests
    {
        readonly Site site;
        public ServerTests(Site site) { this.site = site; }

        [Fact]
        public void ServerPageShowsThisMachinesInformationAndProcesses()
        {
            string body = site.Admin().Get("/Admin/Default.aspx").Body;
            Assert.Contains("id=\"version\">BraneLio 1.0.0.0", body);
            Assert.Contains("id=\"servername\">" + System.Environment.MachineName + "<", body);
            Assert.Contains("id=\"osversion\">Unix", body);
            Assert.Matches("id=\"memory\">.*[1-9][0-9,]* K / [1-9][0-9,]* K", body);
            Assert.Matches("id=\"cpu\">.*[0-9.]+ %", body);
            Assert.Contains(">mono<", body.Replace("fastcgi-mono-server4", "mono"));
        }

        [Fact]
        public void KillProcessEndsAProcessAndReportsAWrongId()
        {
            var sleeper = Process.Start("sleep", "300");
            var admin = site.Admin();
            Assert.Contains("successmessage", admin.Post("/Admin/Default.aspx", new Dictionary<string, string> { { "cmd", "kill" }, { "id", sleeper.Id.ToString() } }).Body);
            Assert.True(sleeper.WaitForExit(5000));
            Assert.Contains("结束进程失败", admin.Post("/Admin/Default.aspx", new Dictionary<string, string> { { "cmd", "kill" }, { "id", "999999" } }).Body);
        }

        [Fact]
        public void RestartAndShutDownAreRecordedNotCarriedOut()
        {
            var admin = site.Admin();
            // Short-lived processes end while the process list is walked.
            var churn = Process.Start("bash", "-c \"end=$((SECONDS+30)); while [ $SECONDS -lt $end ]; do sleep 0.0$((RANDOM%9+1)) & sleep 0.01; done\"");
            try
            {
                System.Threading.Thread.Sleep(300);
                Assert.Contains("successmessage", admin.Post("/Admin/Default.aspx", new Dictionary<string, string> { { "cmd", "restart" } }).Body);
                Assert.Contains("successmessage", admin.Post("/Admin/Default.aspx", new Dictionary<string, string> { { "cmd", "shutdown" } }).Body);
            }
            finally
            {
                churn.Kill();
            }
            string log = File.ReadAllText(site.ShutdownLog);
            Assert.Contains("restart requested (not carried out): force=1 timeout=0 message=ASP.NET重新启动服务器", log);
            Assert.Contains("shutdown requested (not carried out): force=1 timeout=0 message=ASP.NET关闭服务器", log);
        }
    }
}
