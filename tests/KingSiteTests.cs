using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A copy of examples/KingSite served by examples/serve.sh on a free loopback port.
    /// </summary>
    public sealed class KingSite : IDisposable
    {
        public readonly string Root;
        readonly int port;
        readonly Process server;
        readonly SqlStandIn sql;
        public readonly string SqlConnection;
        readonly CookieContainer cookies = new CookieContainer();

        public KingSite(string sessionType)
        {
            Root = TestSupport.TempDir();
            string example = Path.Combine(TestSupport.RepoRoot, "examples", "KingSite");
            // Directory.GetFiles is not recursive, so only files at the top of the example folder
            // are copied.
            foreach (string f in Directory.GetFiles(example))
                File.Copy(f, Path.Combine(Root, Path.GetFileName(f)));
            Directory.CreateDirectory(Path.Combine(Root, "bin"));
            foreach (string dll in new[] { "King.dll", "ICSharpCode.SharpZipLib.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(Root, "bin", dll));
            // The site's SQL Server is a stand-in with a news table, on a free port.
            sql = new SqlStandIn(TestSupport.FreePort());
            SqlConnection = "Data Source=127.0.0.1," + sql.Port + ";Initial Catalog=King;User ID=sa;Password=King123";
            // The table is created and seeded through the King library before the site starts, so
            // every test begins with rows 1 and 2.
            King.DataBase.SqlServer.GetNonQueryEffectedRow("create table news (tablekey integer primary key autoincrement, title nvarchar(100));" +
                "insert into news (title) values ('第一条'); insert into news (title) values ('第二条')", SqlConnection);
            string config = Path.Combine(Root, "Web.config");
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(config).Replace("key=\"sessionType\" value=\"session\"", "key=\"sessionType\" value=\"" + sessionType + "\""),
                "Data Source=127.0.0.1,\\d+;", "Data Source=127.0.0.1," + sql.Port + ";").Replace("Data Source=/tmp/king.db;", "Data Source=" + sql.Database + ";"));
            // Keeps picking ports until port + 1 is free as well; both are checked only at this
            // moment.
            do port = TestSupport.FreePort(); while (!Free(port + 1));
            // setsid puts the server in its own process group, so Dispose can stop the script and
            // everything it started in one call.
            ProcessStartInfo psi = new ProcessStartInfo("setsid", "bash \"" + Path.Combine(TestSupport.RepoRoot, "examples", "serve.sh") + "\" \"" + Root + "\" " + port);
            psi.UseShellExecute = false;
            server = Process.Start(psi);
            // Polls the site every 500 ms. The filter catches WebException only while i is below
            // 120, so after 121 failed attempts, about a minute of sleeping, the last exception
            // escapes the constructor.
            for (int i = 0; ; i++)
            {
                try { Get(""); break; }
                catch (WebException) when (i < 120) { Thread.Sleep(500); }
            }
        }

        static bool Free(int p)
        {
            try { System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, p); l.Start(); l.Stop(); return true; }
            catch (System.Net.Sockets.SocketException) { return false; }
        }

        public string Get(string query)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + port + "/Default.aspx" + query);
            // The shared cookie container carries the session cookie from request to request,
            // which the session tests depend on.
            req.CookieContainer = cookies;
            req.Timeout = 60000;
            using (WebResponse resp = req.GetResponse())
            using (StreamReader r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                return r.ReadToEnd();
        }

        public static string Span(string page, string id)
        {
            // This is a non-greedy match of the first span with that id. When there is none,
            // Groups[1].Value is empty, so a missing span also reads as an empty string.
            return WebUtility.HtmlDecode(Regex.Match(page, "<span id=\"" + id + "\">(.*?)</span>").Groups[1].Value);
        }

        public void Dispose()
        {
            // The negative ID makes kill signal the whole process group that setsid created.
            Process.Start("kill", "-TERM -- -" + server.Id).WaitForExit();
            server.WaitForExit(10000);
            sql.Dispose();
        }
    }

    public class KingSiteTests
    {
        [Fact]
        public void GlobalParameterLivesInTheSessionUntilCleared()
        {
            using (KingSite site = new KingSite("session"))
            {
                Assert.Equal("甲乙", KingSite.Span(site.Get("?value=" + Uri.EscapeDataString("甲乙")), "session"));
                // This request has no value parameter, so the value can only come from the session
                // kept by the cookie.
                Assert.Equal("甲乙", KingSite.Span(site.Get(""), "session"));
                Assert.Equal("", KingSite.Span(site.Get("?clear=1"), "session"));
                Assert.Equal("", KingSite.Span(site.Get(""), "session"));
            }
        }

        [Fact]
        public void WithAnotherSessionTypeNothingIsStored()
        {
            using (KingSite site = new KingSite("none"))
            {
                Assert.Equal("", KingSite.Span(site.Get("?value=abc"), "session"));
                Assert.Equal("", KingSite.Span(site.Get(""), "session"));
            }
        }

        // The numbered and arrow cells of the pager, in order: "23*" marks the current page, "<20"
        // and ">31" the arrows.
        static string Cells(string page)
        {
            StringBuilder sb = new StringBuilder();
            // Group 1 is the cell colour, group 2 the page number in the onclick, and group 3 the
            // shown text, which is either an ellipsis or digits.
            foreach (Match m in Regex.Matches(page, @"bgcolor='([^']*)' onclick='moveToPage\((\d+)\)'[^>]*>\s*(…|\d+)</td>"))
            {
                string n = m.Groups[2].Value;
                if (m.Groups[3].Value == "…")
                    sb.Append(sb.Length == 0 ? "<" : " >").Append(n);
                else
                {
                    // A numbered cell must move to the same page number it shows.
                    Assert.Equal(n, m.Groups[3].Value);
                    sb.Append(sb.Length == 0 ? "" : " ").Append(n).Append(m.Groups[1].Value == "#FCA056" ? "*" : "");
                }
            }
            return sb.ToString();
        }

        [Fact]
        public void PagerShowsTheGroupAroundTheCurrentPageWithItsArrows()
        {
            using (KingSite site = new KingSite("session"))
            {
                string p = site.Get("?total=250&pageid=23");
                Assert.Contains("共：25 页 每页显示：10 条记录", p);
                // 250 records at 10 per page give 25 pages. Page 23 falls in the group starting at
                // 21, cut short at 25, so there is a back arrow to 20 and no forward arrow.
                Assert.Equal("<20 21 22 23* 24 25", Cells(p));
                p = site.Get("?total=250");
                Assert.Equal("1* 2 3 4 5 6 7 8 9 10 >11", Cells(p));
                // Page 19 falls in the group 11 to 20, so the arrows lead to 10 and 21.
                Assert.Equal("<10 11 12 13 14 15 16 17 18 19* 20 >21", Cells(site.Get("?total=250&pageid=19")));
                p = site.Get("?total=0");
                Assert.Contains("共：0 页", p);
                Assert.Equal("", Cells(p));
                Assert.Contains("<link href='/css/deepblue.css'", site.Get("?total=30"));
            }
        }

        [Fact]
        public void SqlServerQueryFromTheSiteReturnsRows()
        {
            using (KingSite site = new KingSite("session"))
                Assert.Equal("[{\"tablekey\":\"1\",\"title\":\"第一条\"},{\"tablekey\":\"2\",\"title\":\"第二条\"}]", KingSite.Span(site.Get(""), "news"));
        }

        [Fact]
        public void OracleQueryFromTheSiteReturnsRowsAndLogsAFailureInTheRequestsErrorFolder()
        {
            using (KingSite site = new KingSite("session"))
            {
                Assert.Equal("[{\"tablekey\":\"1\",\"title\":\"第一条\"},{\"tablekey\":\"2\",\"title\":\"第二条\"}]", KingSite.Span(site.Get(""), "oracle"));
                // The folder is created first because the failure log is read from it below.
                Directory.CreateDirectory(Path.Combine(site.Root, "error"));
                King.DataBase.SqlServer.GetNonQueryEffectedRow("drop table news", site.SqlConnection);
                Assert.Contains("ORA-20000: no such table: news", KingSite.Span(site.Get(""), "oracle"));
                string log = File.ReadAllText(Path.Combine(site.Root, "error", DateTime.Now.ToString("yyyy-MM-dd") + ".txt"));
                Assert.Contains("sql语句为：select tablekey, title from news order by tablekey", log);
                Assert.Contains("ORA-20000: no such table: news", log);
            }
        }

        [Fact]
        public void HtmlCreateFillsTheTemplateAndWritesItUnderWzxxSz()
        {
            using (KingSite site = new KingSite("session"))
            {
                string month = DateTime.Now.ToString("yyyyMM");
                string path = KingSite.Span(site.Get(""), "file");
                // The returned path uses backslashes: news, 1, the current year and month, a 15 to
                // 17 digit number and _A1.htm.
                Assert.Matches(@"^news\\1\\" + month + @"\\\d{15,17}_A1\.htm$", path);
                // Backslashes become forward slashes so the file can be read under WzxxSz on this
                // file system.
                string html = File.ReadAllText(Path.Combine(site.Root, "WzxxSz", path.Replace('\\', '/')));
                // No placeholder starting with King_ and no strTableKey marker may remain after
                // the template is filled.
                Assert.DoesNotContain("King_", html);
                Assert.DoesNotContain("strTableKey", html);
                foreach (string v in new[] { "<h1>示例标题</h1>", "来源：无", "作者：作者丙", "发布人：发布人丁", "发布时间：2026-12-13",
                    "编辑：编辑甲", "副编辑：编辑乙", "位置：首页", "编号：A1", "<div>正文内容</div>", "<div>推荐</div>" })
                    Assert.Contains(v, html);
                // The ly parameter replaces the default source value in a second generated file.
                path = KingSite.Span(site.Get("?ly=" + Uri.EscapeDataString("新华社")), "file");
                Assert.Contains("来源：新华社", File.ReadAllText(Path.Combine(site.Root, "WzxxSz", path.Replace('\\', '/'))));
            }
        }
    }
}
