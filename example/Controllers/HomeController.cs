/*
 * Defines the order model passed to the default view and three download actions that each return a
 * FileContentResultEx: two are built from app-relative file paths, and one from bytes made in
 * memory with a text/plain content type.
 */
using System;
using System.Text;
using System.Web.Mvc;
using System.Web.Mvc.Extensions;

namespace Example.Controllers
{
    public class Order
    {
        public int Size { get; set; }
        public bool Gift { get; set; }
        public DayOfWeek Day { get; set; }
    }

    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View(new Order { Size = 2, Gift = true, Day = DayOfWeek.Friday });
        }

        public ActionResult Download()
        {
            return new FileContentResultEx("readme", "~/Files/readme.txt");
        }

        public ActionResult DownloadOnce()
        {
            return new FileContentResultEx("once", "~/Files/once.txt", true);
        }

        public ActionResult Bytes()
        {
            // The text is encoded here, so this result carries raw bytes instead of a path to a
            // file.
            return new FileContentResultEx("hello", "txt", Encoding.UTF8.GetBytes("Hello from bytes"), "text/plain");
        }
    }
}
