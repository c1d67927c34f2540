/*
 * Builds an HTML pager of first, previous, numbered, next and last links for a paged list. The
 * overloads turn a dictionary, an anonymous route object or a list of key=value strings into one
 * query string and forward to the String overload. That overload reads the current page, area,
 * controller, action and sortid from the route data. Links follow the form
 * ~/area/controller/action-sortid/P{n}?query with zero-based page numbers, and at most seven
 * numbered links are shown around the current page.
 */
using System.Collections.Generic;
using System.Web.Mvc.Html;
using System.Web.Routing;
using System.Web.Mvc.Ajax;
using System.Linq;
using System.Text;
using System.Collections;

namespace System.Web.Mvc.Extensions.Html
{
    public static class PagerExtensions
    {
        public static MvcHtmlString Pager<TKey, TValue>(this HtmlHelper htmlHelper, Int32 pageSize, Int32 itemCount, IDictionary<TKey, TValue> dictionary)
        {
            List<String> paramList = new List<String>();
            if (dictionary != null)
            {
                foreach (var item in dictionary.Keys)
                {
                    // Keys are used as they are; only the values are URL-encoded.
                    paramList.Add(item + "=" + HttpUtility.UrlEncode(Convert.ToString(dictionary[item])));
                }
            }
            return Pager(htmlHelper, pageSize, itemCount, paramList);
        }
        public static MvcHtmlString Pager(this HtmlHelper htmlHelper, Int32 pageSize, Int32 itemCount, object routeData)
        {

            List<String> paramList = new List<String>();
            if (routeData != null)
            {
                // RouteValueDictionary reads the public properties of the object, so new { q = "x"
                // } yields "q=x".
                var routeValues = new RouteValueDictionary(routeData);
                foreach (var item in routeValues)
                {
                    paramList.Add(item.Key + "=" + HttpUtility.UrlEncode(Convert.ToString(item.Value)));
                }
            }
            return Pager(htmlHelper, pageSize, itemCount, paramList);
        }
        public static MvcHtmlString Pager(this HtmlHelper htmlHelper, Int32 pageSize, Int32 itemCount, List<String> paramList)
        {
            return Pager(htmlHelper, pageSize, itemCount, String.Join("&", paramList.ToArray()));
        }
        public static MvcHtmlString Pager(this HtmlHelper htmlHelper, Int32 pageSize, Int32 itemCount)
        {
            return Pager(htmlHelper, pageSize, itemCount, string.Empty);
        }
        public static MvcHtmlString Pager(this HtmlHelper htmlHelper, Int32 pageSize, Int32 itemCount, String query)
        {
            // A non-positive page size produces no markup, which also keeps the page-count
            // division below from running with zero.
            if (pageSize <= 0)
            {
                return MvcHtmlString.Empty;
            }
            var _pageindex = 0;
            // Any failure while reading or converting the pageindex route value falls back to the
            // first page.
            try
            {
                _pageindex = Convert.ToInt32(htmlHelper.ViewContext.RouteData.Values["pageindex"].ToString("0"));
            }
            catch
            {
                _pageindex = 0;
            }
            var area = htmlHelper.ViewContext.RouteData.DataTokens["area"].ToString(null);
            var controller = htmlHelper.ViewContext.RouteData.Values["controller"].ToString("Home");
            var action = htmlHelper.ViewContext.RouteData.Values["action"].ToString("Index");
            var sortid = htmlHelper.ViewContext.RouteData.Values["sortid"].ToString("0");
            // This is ceiling division: 25 items with pageSize 10 gives floor(34/10) = 3 pages,
            // and 0 items gives floor(9/10) = 0 pages.
            var pageCount = (Int32)Math.Floor((((itemCount * 1.0) + (pageSize * 1.0)) - 1.0) / pageSize);
            // A requested page past the end is clamped to the last page, e.g. pageindex 5 with 3
            // pages becomes 2. With zero pages the clamp gives -1, hence the reset to 0 below.
            var _index = _pageindex > pageCount - 1 ? pageCount - 1 : _pageindex;
            if (pageCount == 0)
            {
                _index = 0;
            }
            var link = "<a href='{2}' title='查看第{1}页'>{0}</a>";
            var linkindex = "<a href='{1}' class='page-first{0}'title='查看首页'>首页</a>";
            var linkendindex = "<a href='{1}' class='page-end{0}'title='查看末页'>末页</a>";
            var nolink = "<a class='{1}'>{0}</a>";
            var tempRoot = "~" + (area.IsNullOrEmpty() ? "" : "/" + area);
            string activeClass = "current";
            var divMain = new TagBuilder("div");
            divMain.AddCssClass("pager");
            var sb = new StringBuilder();
            if (query.IsNotEmtpy() && query.StartsWith("?"))
            {
                query = query.Substring(1);
            }
            // The first page (number 0) gets no P segment, and a sortid of "0" drops the -sortid
            // suffix. For example, controller News, action List, sortid 3, page 2 and query a=1
            // give ~/News/List-3/P2?a=1 before ResolveUrl.
            Func<int, string> MakeUrl = (number) =>
            {
                if (!query.IsNotEmtpy())
                {
                    if (sortid == "0")
                    {
                        return number == 0 ?  htmlHelper.ResolveUrl(string.Format(tempRoot + "/{0}/{1}", controller, action)) : htmlHelper.ResolveUrl(string.Format(tempRoot + "/{0}/{1}/P{2}", controller, action, number));
                    }
                    else
                    {
                        return number == 0 ? htmlHelper.ResolveUrl(string.Format(tempRoot + "/{0}/{1}-{2}", controller, action, sortid)) : htmlHelper.ResolveUrl(string.Format(tempRoot + "/{0}/{1}-{2}/P{3}", controller, action, sortid, number));
                    }
                }
                else
                {
                    if (sortid == "0")
                    {
                        return  number == 0 ? htmlHelper.ResolveUrl(string.Format(tempRoot + "/{0}/{1}?{2}", controller, action, query)) : htmlHelper.ResolveUrl(string.Format(tempRoot + "/{0}/{1}/P{2}?{3}", controller, action, number, query));
                    }
                    else
                    {
                        return number == 0 ? htmlHelper.ResolveUrl(string.Format(tempRoot + "/{0}/{1}-{2}?{3}", controller, action, sortid, query)) : htmlHelper.ResolveUrl(string.Format(tempRoot + "/{0}/{1}-{2}/P{3}?{4}", controller, action, sortid, number, query));
                    }
                }
            };
            // On the first page, the first and previous entries are rendered as disabled anchors
            // without an href.
            if (_index == 0)
            {
                sb.AppendFormat(nolink, "首页", "page-first disable");
            }
            else {
                sb.AppendFormat(linkindex, string.Empty, HttpUtility.HtmlEncode(MakeUrl(0)));
            }
            if (_index == 0)
            {
                sb.AppendFormat(nolink, "上一页", "disable");
            }
            else {
                // The title shows the one-based number of the previous page, which equals the
                // current zero-based index.
                sb.AppendFormat(link, "上一页", _index, HttpUtility.HtmlEncode(MakeUrl(_index - 1)));
            }
            // Emits one numbered entry: the current page is an anchor without an href carrying the
            // active class, and every other page links to its URL with one-based text.
            Action<int> gen = (i) =>
            {
                if (i == _index)
                {
                    sb.AppendFormat(nolink, i + 1, activeClass);
                }
                else
                {
                    sb.AppendFormat(link, i + 1, i + 1, HttpUtility.HtmlEncode(MakeUrl(i)));
                }
            };
            // The window holds up to seven numbers: all pages when there are seven or fewer,
            // otherwise the first seven near the start, the last seven near the end, or three
            // either side of the current page. With 20 pages, index 10 shows pages 8 to 14 and
            // index 17 shows 14 to 20 (one-based).
            if (pageCount <= 7)
            {
                for (int i = 0; i < pageCount; i++)
                {
                    gen(i);
                }
            }
            else
            {
                if (_index < 4)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        gen(i);
                    }
                }
                else
                {
                    if (_index + 4 > pageCount)
                    {
                        for (int i = pageCount - 7; i < pageCount; i++)
                        {
                            gen(i);
                        }
                    }
                    else
                    {
                        for (int i = _index - 3; i < _index + 4; i++)
                        {
                            gen(i);
                        }
                    }
                }
            }
            // Next and last are disabled on the final page. With zero pages the test 0 >= -1 also
            // holds, so they are disabled as well.
            if (_index >= pageCount - 1)
            {
                sb.AppendFormat(nolink, "下一页", "disable");
            }
            else {
                // _index + 2 is the one-based number of the next page, used in its title.
                sb.AppendFormat(link, "下一页", _index + 2, HttpUtility.HtmlEncode(MakeUrl(_index + 1)));
            }
            if (_index >= pageCount - 1)
            {
                sb.AppendFormat(nolink, "末页", "page-end disable");
            }
            else {
                sb.AppendFormat(linkendindex, string.Empty, HttpUtility.HtmlEncode(MakeUrl(pageCount - 1)));
            }

            divMain.InnerHtml = sb.ToString();
            // The pager div is wrapped in an outer div with class pager-main.
            return MvcHtmlString.Create("<div class=\"pager-main\">{0}</div>".Formats(divMain.ToString()));
        }
    }
}
