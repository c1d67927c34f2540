/*
 * Runs the example site once through its host runner and checks the raw HTTP responses it prints
 * for file downloads, a byte download and a page built with the helpers. Site is an xunit class
 * fixture, so its constructor runs the process once for the whole SiteTests class. Each test only
 * reads the split Responses. The requests run in order, so the second DownloadOnce sees what the
 * first left behind.
 */
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace System.Web.Mvc.Extensions.Tests
{
    // Runs the example site's URLs once through its host runner, as the README's start command does.
    public class Site
    {
        /// <summary>
        /// Goes five levels up from the test output folder and into example, so it depends on where
        /// the tests are built.
        /// </summary>
        public static readonly string Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../example"));
        public readonly string[] Responses;

        public Site()
        {
            // Recreated before each run, so the first DownloadOnce has a file to send and delete.
            File.WriteAllText(Path.Combine(Folder, "Files/once.txt"), "sent once");
            // These five paths fill Responses[1] through [5] in this order.
            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(Folder, "bin/Example.exe") + " /Home/Download /Home/DownloadOnce /Home/DownloadOnce /Home/Bytes /Home/Index/P1")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process runner = Process.Start(start))
            {
                string output = runner.StandardOutput.ReadToEnd();
                runner.WaitForExit();
                // The lookahead split keeps each "HTTP/1.1 " status line with its response.
                // Whatever comes before the first response, an empty string when the output starts
                // with one, sits at index 0.
                Responses = Regex.Split(output, "(?=^HTTP/1.1 )", RegexOptions.Multiline);
            }
        }
    }

    public class SiteTests : IClassFixture<Site>
    {
        private readonly Site site;

        public SiteTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void DownloadOfAFileUnderTheSite()
        {
            string response = site.Responses[1];
            Assert.StartsWith("HTTP/1.1 200 OK", response);
            Assert.Contains("Content-Disposition: attachment;filename=readme.txt\n", response);
            // 35 is the 34 characters of the text plus one line break.
            Assert.Contains("Content-Length: 35\n", response);
            Assert.EndsWith("\n\nRead me: a small file to download.\n\n", response);
        }

        [Fact]
        public void DownloadThatDeletesTheFileOnceSent()
        {
            Assert.Contains("Content-Disposition: attachment;filename=once.txt\n", site.Responses[2]);
            Assert.EndsWith("\n\nsent once\n", site.Responses[2]);
            // This holds because the fixture waited for exit, and the next request then finds no
            // file and gets 404.
            Assert.False(File.Exists(Path.Combine(Site.Folder, "Files/once.txt")));
            Assert.StartsWith("HTTP/1.1 404 Not Found", site.Responses[3]);
        }

        [Fact]
        public void DownloadOfBytes()
        {
            string response = site.Responses[4];
            Assert.Contains("Content-Disposition: attachment;filename=hello.txt\n", response);
            Assert.Contains("Content-Type: text/plain\n", response);
            Assert.EndsWith("\n\nHello from bytes\n", response);
        }

        [Fact]
        public void PageHoldsTheHelpersHtml()
        {
            string response = site.Responses[5];
            Assert.Contains("<link href=\"/Content/site.css\"", response);
            // /Home/Index/P1 gives pageindex 1, so page 2 is current, and previous and page 1 link
            // to the bare /Home/Index.
            Assert.Contains("<option selected=\"selected\" value=\"2\">Large</option>", response);
            Assert.Contains("<input checked=\"checked\" id=\"Friday_5\" name=\"Day\" type=\"radio\" value=\"5\"></input>Friday</label>", response);
            Assert.Contains("<input checked=\"checked\" id=\"Gift\" name=\"Gift\" type=\"checkbox\" value=\"True\"></input>Gift</label>", response);
            Assert.Contains("<a href='/Home/Index' title='查看第1页'>上一页</a><a href='/Home/Index' title='查看第1页'>1</a><a class='current'>2</a>", response);
        }
    }
}
