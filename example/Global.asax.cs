/*
 * Registers the URL routes when the application starts, and ASP.NET tries them in the order they
 * are added.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Example
{
    public class MvcApplication : HttpApplication
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.MapRoute("Page", "{controller}/{action}/P{pageindex}");
            routes.MapRoute("SortPage", "{controller}/{action}-{sortid}/P{pageindex}");
            routes.MapRoute("Sort", "{controller}/{action}-{sortid}");
            // Only this route has defaults, so a bare "/" resolves to Home/Index; the other three
            // routes need both segments present.
            routes.MapRoute("Default", "{controller}/{action}", new { controller = "Home", action = "Index" });
        }

        protected void Application_Start()
        {
            RegisterRoutes(RouteTable.Routes);
        }
    }
}
