/*
 * Checks the pager links. OnPage sets up a News/List route with a zero-based pageindex, an
 * optional sortid and an optional area. Pager(pageSize, total) derives the page count and writes
 * first, previous, numbered, next and last links. Page 1 links to the bare action and page n to
 * /P{n-1}, while titles and link text use the one-based number.
 */
using System.Collections.Generic;
using System.Web.Mvc.Extensions.Html;
using Xunit;

namespace System.Web.Mvc.Extensions.Tests
{
    public class PagerExtensionsTests
    {
        private static HtmlHelper<object> OnPage(int pageindex, object sortid = null, string area = null)
        {
            return Html.For<object>(null, "News", "List", new { pageindex, sortid }, area);
        }

        [Fact]
        public void PagerLinksFromTheRoutesPage()
        {
            // pageindex 1 is page 2 of ceil(35/10) = 4 pages. First and previous therefore point
            // at /News/List, and next at /P2.
            Assert.Equal("<div class=\"pager-main\"><div class=\"pager\">"
                + "<a href='/News/List' class='page-first'title='查看首页'>首页</a>"
                + "<a href='/News/List' title='查看第1页'>上一页</a>"
                + "<a href='/News/List' title='查看第1页'>1</a>"
                + "<a class='current'>2</a>"
                + "<a href='/News/List/P2' title='查看第3页'>3</a>"
                + "<a href='/News/List/P3' title='查看第4页'>4</a>"
                + "<a href='/News/List/P2' title='查看第3页'>下一页</a>"
                + "<a href='/News/List/P3' class='page-end'title='查看末页'>末页</a>"
                + "</div></div>", OnPage(1).Pager(10, 35).ToString());
        }

        [Fact]
        public void SevenPageWindow()
        {
            string middle = OnPage(10).Pager(10, 200).ToString();
            // pageindex 10 is page 11 of 20, and the window shows pages 8 to 14, three on each
            // side.
            Assert.Contains("<a href='/News/List/P9' title='查看第10页'>上一页</a><a href='/News/List/P7' title='查看第8页'>8</a>", middle);
            Assert.Contains("<a class='current'>11</a>", middle);
            Assert.Contains("<a href='/News/List/P13' title='查看第14页'>14</a><a href='/News/List/P11' title='查看第12页'>下一页</a>", middle);

            string first = OnPage(0).Pager(10, 200).ToString();
            // On page 1, first and previous are disabled, and the window runs from 1 to 7.
            Assert.Contains("<a class='page-first disable'>首页</a><a class='disable'>上一页</a><a class='current'>1</a>", first);
            Assert.Contains("title='查看第7页'>7</a><a href='/News/List/P1'", first);

            string last = OnPage(25).Pager(10, 200).ToString();
            // pageindex 25 lies past the 20 pages, yet page 20 is shown as current, with a window
            // of 14 to 20 and next and last disabled.
            Assert.Contains("<a href='/News/List/P13' title='查看第14页'>14</a>", last);
            Assert.DoesNotContain("title='查看第13页'>13</a>", last);
            Assert.EndsWith("<a class='current'>20</a><a class='disable'>下一页</a><a class='page-end disable'>末页</a></div></div>", last);
        }

        [Fact]
        public void SortidAreaAndParametersInTheUrls()
        {
            // sortid 5 adds "-5" to the action, and the area prefixes the path. A string is
            // appended as given, while objects and dictionaries become an encoded query ("a b" to
            // a+b, "&" to %26) with &amp; between pairs.
            Assert.Contains("<a href='/Admin/News/List-5/P1' title='查看第2页'>2</a>", OnPage(0, 5, "Admin").Pager(10, 35).ToString());
            Assert.Contains("<a href='/News/List-5?q=a' title='查看第1页'>1</a>", OnPage(1, 5).Pager(10, 35, "?q=a").ToString());
            Assert.Contains("<a href='/News/List/P1?q=a+b&amp;t=1' title='查看第2页'>2</a>", OnPage(0).Pager(10, 35, new { q = "a b", t = 1 }).ToString());
            Assert.Contains("<a href='/News/List?q=b%26c' title='查看第1页'>1</a>", OnPage(1).Pager(10, 35, new Dictionary<string, string> { { "q", "b&c" } }).ToString());
        }

        [Fact]
        public void NothingForPageSizeZero()
        {
            // A page size of 0 renders an empty string.
            Assert.Equal("", OnPage(0).Pager(0, 35).ToString());
        }
    }
}
