/*
 * Builds an HtmlHelper over a fake HTTP context, so the extensions run without a web server. The
 * request reports an application path of "/" and the response returns paths unchanged. Html.For
 * fills RouteData with controller, action, extra values and area, which the URL, script and pager
 * helpers read back.
 */
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace System.Web.Mvc.Extensions.Tests
{
    // The smallest request that UrlHelper.Content needs, as a site at "/" gives it.
    internal class TestRequest : HttpRequestBase
    {
        private readonly NameValueCollection serverVariables = new NameValueCollection();
        public override string ApplicationPath { get { return "/"; } }
        public override NameValueCollection ServerVariables { get { return serverVariables; } }
    }

    internal class TestResponse : HttpResponseBase
    {
        /// <summary>
        /// Returning the path unchanged makes "~/Content/site.css" resolve to exactly
        /// "/Content/site.css".
        /// </summary>
        public override string ApplyAppPathModifier(string virtualPath)
        {
            return virtualPath;
        }
    }

    internal class TestContext : HttpContextBase
    {
        private readonly HttpRequestBase request = new TestRequest();
        private readonly HttpResponseBase response = new TestResponse();
        public override HttpRequestBase Request { get { return request; } }
        public override HttpResponseBase Response { get { return response; } }
    }

    internal class TestViewDataContainer : IViewDataContainer
    {
        public ViewDataDictionary ViewData { get; set; }
    }

    internal static class Html
    {
        public static HtmlHelper<TModel> For<TModel>(TModel model, string controller = "Home", string action = "Index", object values = null, string area = null)
        {
            RouteData routeData = new RouteData();
            routeData.Values["controller"] = controller;
            routeData.Values["action"] = action;
            // RouteValueDictionary turns the anonymous object's properties into pairs, and a null
            // object adds none. A key named controller or action overrides the defaults set above.
            foreach (var value in new RouteValueDictionary(values))
            {
                routeData.Values[value.Key] = value.Value;
            }
            // The area goes into DataTokens, not Values, and only when given, so script URLs get
            // an /Areas prefix only then.
            if (area != null)
            {
                routeData.DataTokens["area"] = area;
            }
            ViewDataDictionary<TModel> viewData = new ViewDataDictionary<TModel>(model);
            ControllerContext controllerContext = new ControllerContext(new TestContext(), routeData, new EmptyController());
            ViewContext viewContext = new ViewContext(controllerContext, new EmptyView(), viewData, new TempDataDictionary(), TextWriter.Null);
            // The same ViewDataDictionary goes to the view context and to the container, so
            // expression helpers see the given model. The view renders nothing, and output goes to
            // TextWriter.Null.
            return new HtmlHelper<TModel>(viewContext, new TestViewDataContainer { ViewData = viewData });
        }

        private class EmptyController : Controller
        {
        }

        private class EmptyView : IView
        {
            public void Render(ViewContext viewContext, TextWriter writer)
            {
            }
        }
    }
}
