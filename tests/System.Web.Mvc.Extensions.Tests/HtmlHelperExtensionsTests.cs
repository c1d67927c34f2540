/*
 * Checks the general helpers: asset and script URLs, a jQuery.extend snippet, plain tags,
 * model-value tags and a bool-to-text helper. It also declares Person and Color, the model and
 * enum that the other tests bind to. Name "<Tom>" shows whether model values get encoded.
 */
using System.Web.Mvc.Extensions.Html;
using Xunit;

namespace System.Web.Mvc.Extensions.Tests
{
    public class Person
    {
        public string Name { get; set; }
        public bool Female { get; set; }
        public int Age { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>
    /// Members start at 1, so the 0 that a new Person holds matches no member.
    /// </summary>
    public enum Color
    {
        Red = 1,
        Green = 2
    }

    public class HtmlHelperExtensionsTests
    {
        private readonly HtmlHelper<Person> html = Html.For(new Person { Name = "<Tom>", Female = true });

        [Fact]
        public void AssetLinks()
        {
            Assert.Equal("/Content/site.css", html.ResolveUrl("~/Content/site.css"));
            // A bare file name resolves under /Content/, and media is added beside the fixed rel
            // and type.
            Assert.Equal("<link href=\"/Content/site.css\" media=\"print\" rel=\"stylesheet\" type=\"text/css\"></link>", html.Stylesheet("site.css", new { media = "print" }).ToString());
            // With no argument, the path follows the route as /Views/{controller}/js/{action}.js.
            Assert.Equal("<script src=\"/Views/Home/js/Index.js\" type=\"text/javascript\"></script>", html.ScriptInclude().ToString());
            // The extension picks link or script, the empty entry is skipped, and tags are joined
            // by "\n\t".
            Assert.Equal("<link href=\"/Content/a.css\" rel=\"stylesheet\" type=\"text/css\"></link>\n\t<script src=\"/Scripts/b.js\" type=\"text/javascript\"></script>", html.ScriptList("~/Content/a.css", "", "~/Scripts/b.js").ToString());
        }

        [Theory]
        [InlineData(null, "list.js", "/Views/Home/list.js")]
        [InlineData("Admin", "default", "/Areas/Admin/Views/Home/js/Index.js")]
        [InlineData("Admin", "list.js", "/Areas/Admin/Views/Home/list.js")]
        [InlineData("Admin", "/jquery.js", "/Scripts/jquery.js")]
        [InlineData("Admin", "~/lib/a.js", "/lib/a.js")]
        public void ScriptUrlFollowsAreaControllerAndAction(string area, string file, string url)
        {
            // Plain names sit under the controller's view folder, prefixed by /Areas/{area} when
            // an area is set. "default" means the action's js file, a leading "/" points into
            // /Scripts, and "~/" is app-relative.
            Assert.Equal(url, Html.For<object>(null, area: area).GetScriptUrl(file));
        }

        [Fact]
        public void ScriptExtendInlineOrInScriptTag()
        {
            // The value is written as JSON under the key. The keyless overload uses "Url", and
            // false wraps the statement in a script tag.
            Assert.Equal("jQuery.extend({Page:{\"Size\":10}});", html.ScriptExtend("Page", new { Size = 10 }, true).ToString());
            Assert.Equal("<script type=\"text/javascript\">jQuery.extend({Url:{\"Save\":\"/save\"}});</script>", html.ScriptExtend(new { Save = "/save" }, false).ToString());
        }

        [Fact]
        public void PlainTags()
        {
            // The second argument fills both id and name, and a null name leaves both out. Label
            // and link text is encoded.
            Assert.Equal("<img class=\"logo\" id=\"logo\" name=\"logo\" src=\"/Content/logo.png\"></img>", html.Img("~/Content/logo.png", "logo", new { @class = "logo" }).ToString());
            Assert.Equal("<label for=\"Name\">&lt;Name&gt;</label>", html.LabelEx("Name", "<Name>").ToString());
            Assert.Equal("<input id=\"go\" name=\"go\" type=\"button\" value=\"Go\"></input>", html.Button("go", "Go").ToString());
            Assert.Equal("<input id=\"save\" name=\"save\" type=\"submit\" value=\"Save\"></input>", html.SubmitButton("save", "Save").ToString());
            Assert.Equal("<input type=\"reset\" value=\"Reset\"></input>", html.ResetButton(null, "Reset").ToString());
            Assert.Equal("<a href=\"/Home/About\" target=\"_blank\">About &amp; us</a>", html.Link("About & us", "~/Home/About", new { target = "_blank" }).ToString());
        }

        [Fact]
        public void TagsAndModelValueTags()
        {
            // RenderTag writes its content raw, but RenderTagFor encodes the model value. It
            // defaults to span, and Age's 0 still prints.
            Assert.Equal("<div class=\"box\" id=\"box\" name=\"box\"><b>x</b></div>", html.RenderTag("div", "box", "<b>x</b>", new { @class = "box" }).ToString());
            Assert.Equal("<span id=\"Name\" name=\"Name\">&lt;Tom&gt;</span>", html.RenderTagFor(m => m.Name).ToString());
            Assert.Equal("<p id=\"Age\" name=\"Age\">0</p>", html.RenderTagFor(m => m.Age, "p").ToString());
        }

        [Fact]
        public void SexFromBool()
        {
            // True gives 女; false, the default for a new Person, gives 男.
            Assert.Equal("女", html.ToSex(m => m.Female).ToString());
            Assert.Equal("男", Html.For(new Person()).ToSex(m => m.Female).ToString());
        }
    }
}
