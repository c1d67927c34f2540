/*
 * Extension methods on HtmlHelper that build HTML fragments with TagBuilder: link, script, img,
 * label, input buttons, anchors and arbitrary tags. Each result is wrapped in MvcHtmlString so the
 * view engine does not encode it a second time. Paths that begin with "~" become
 * application-relative URLs through ResolveUrl, which the stylesheet, script, image and link
 * helpers call for their href or src. Short overloads fill in defaults and forward to one full
 * overload per tag kind. Script paths can be derived from the current route's area, controller and
 * action, and the strongly typed variants read the bound model value through ModelMetadata.
 */
using System.Collections.Generic;
using System.Web.Routing;

namespace System.Web.Mvc.Extensions.Html
{
    public static class HtmlHelperExtensions
    {
        /// <summary>
        /// Returns null for null input and returns any URL that does not start with "~" unchanged.
        /// Only app-relative paths go through UrlHelper.Content, which maps them under the
        /// application's virtual root: an app hosted at /shop turns "~/Content/a.css" into
        /// "/shop/Content/a.css".
        /// </summary>
        public static string ResolveUrl(this HtmlHelper htmlHelper, string relativeUrl)
        {
            if (relativeUrl == null)
            {
                return null;
            }
            if (!relativeUrl.StartsWith("~"))
            {
                return relativeUrl;
            }
            UrlHelper helper = new UrlHelper(htmlHelper.ViewContext.RequestContext);
            return helper.Content(relativeUrl);
        }

        #region CSS样式
        /// <summary>
        /// The null literal binds to the more specific IDictionary overload, so this call skips the
        /// RouteValueDictionary conversion.
        /// </summary>
        public static MvcHtmlString Stylesheet(this HtmlHelper htmlHelper, string cssFile)
        {
            return Stylesheet(htmlHelper, cssFile, null);
        }

        /// <summary>
        /// RouteValueDictionary reads each public property of the anonymous object as a name/value
        /// pair, keeping property names exactly as written.
        /// </summary>
        public static MvcHtmlString Stylesheet(this HtmlHelper htmlHelper, string cssFile, object htmlAttributes)
        {
            return Stylesheet(htmlHelper, cssFile, new RouteValueDictionary(htmlAttributes));
        }

        private static MvcHtmlString Stylesheet(this HtmlHelper htmlHelper, string cssFile, IDictionary<string, object> htmlAttributes)
        {
            // Any path containing "~" is used as given. Otherwise the name is taken as relative to
            // ~/Content, so "site.css" becomes "~/Content/site.css" and "themes/a.css" becomes
            // "~/Content/themes/a.css".
            string file = cssFile.Contains("~") ? cssFile : "~/Content/" + cssFile;
            TagBuilder tagBuilder = new TagBuilder("link");
            tagBuilder.MergeAttribute("href", htmlHelper.ResolveUrl(file));
            tagBuilder.MergeAttribute("type", "text/css");
            tagBuilder.MergeAttribute("rel", "stylesheet");
            // Caller attributes are merged last and without the replace flag, so they add
            // attributes but cannot change the href, type or rel set above.
            tagBuilder.MergeAttributes(htmlAttributes);
            return MvcHtmlString.Create(tagBuilder.ToString());
        }
        #endregion

        #region JS引用
        /// <summary>
        /// 获取JS文件路径
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <returns></returns>
        public static string GetScriptUrl(this HtmlHelper htmlHelper)
        {
            // The "default" marker makes GetScriptUrl build the per-view script path from the
            // current controller and action.
            return GetScriptUrl(htmlHelper, "default");
        }

        /// <summary>
        /// 获取JS文件路径
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public static string GetScriptUrl(this HtmlHelper htmlHelper, string file)
        {
            // Paths starting with "~/" are resolved as they stand. Any other path is mapped either
            // under ~/Scripts or beside the current controller's views.
            if (!file.StartsWith("~/"))
            {
                // A leading "/" selects the shared scripts folder and keeps the slash, so
                // "/app.js" becomes "~/Scripts//app.js".
                if (file.Substring(0, 1) == "/")
                {
                    file = "~/Scripts/" + file;
                }
                else
                {
                    // Route data supplies the area from DataTokens and the controller and action
                    // from Values, each read through a one-argument ToString extension.
                    string area = htmlHelper.ViewContext.RequestContext.RouteData.DataTokens["area"].ToString(null);
                    string controller = htmlHelper.ViewContext.RouteData.Values["controller"].ToString("Home");
                    string action = htmlHelper.ViewContext.RouteData.Values["action"].ToString("Index");
                    // Without an area, "default" maps to ~/Views/{controller}/js/{action}.js; for
                    // example, controller Order and action Edit give ~/Views/Order/js/Edit.js. Any
                    // other name is taken relative to ~/Views/{controller}/.
                    if (area.IsNullOrEmpty())
                    {
                        if (file == "default")
                            file = string.Format("~/Views/{0}/js/{1}.js", controller, action);
                        else
                            file = string.Format("~/Views/{0}/{1}", controller, file);
                    }
                    else
                    {

                        // With an area the same rules apply one level down: area Admin, controller
                        // User and action List give ~/Areas/Admin/Views/User/js/List.js.
                        if (file == "default")
                            file = string.Format("~/Areas/{0}/Views/{1}/js/{2}.js", area, controller, action);
                        else
                            file = string.Format("~/Areas/{0}/Views/{1}/{2}", area, controller, file);
                    }
                }
            }
            // Every branch leaves a path starting with "~/", so ResolveUrl always sends it through
            // UrlHelper.Content.
            return htmlHelper.ResolveUrl(file);
        }

        /// <summary>
        /// JS引用，如果为空获取页面默认JS文件路径，输出格式 {ViewName}.js
        /// </summary>
        /// <returns></returns>
        public static MvcHtmlString ScriptInclude(this HtmlHelper htmlHelper)
        {
            return ScriptInclude(htmlHelper, "default");
        }

        /// <summary>
        /// 根据方法JS引用
        /// </summary>
        /// <returns></returns>
        public static MvcHtmlString ScriptInclude(this HtmlHelper htmlHelper, string jsFile)
        {
            // The src comes from GetScriptUrl, so jsFile follows the same rules: "~/" paths as
            // given, "/" under Scripts, "default" as the per-action file, and other names relative
            // to the controller's views.
            TagBuilder tagBuilder = new TagBuilder("script");
            tagBuilder.MergeAttribute("type", "text/javascript");
            tagBuilder.MergeAttribute("src", GetScriptUrl(htmlHelper, jsFile));
            return MvcHtmlString.Create(tagBuilder.ToString());
        }

        /// <summary>
        /// 扩展jquery
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="jsonData"></param>
        /// <param name="InScript"></param>
        /// <returns></returns>
        public static MvcHtmlString ScriptExtend(this HtmlHelper htmlHelper, object jsonData, bool InScript)
        {
            // Uses "Url" as the property name, so the serialized data becomes reachable as
            // jQuery.Url in the page.
            return ScriptExtend(htmlHelper, "Url", jsonData, InScript);
        }

        /// <summary>
        /// 扩展jquery
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="name"></param>
        /// <param name="jsonData"></param>
        /// <param name="InScript"></param>
        /// <returns></returns>
        public static MvcHtmlString ScriptExtend(this HtmlHelper htmlHelper, string name, object jsonData, bool InScript)
        {
            // Builds a statement such as jQuery.extend({Url:{...}}); with the serialized object as
            // the value. The name is inserted unquoted, so it has to be a valid JavaScript
            // identifier.
            string script = @"jQuery.extend({" + string.Format("{0}:{1}", name, Common.JsonUtil.ToJson(jsonData)) + "});";
            // When InScript is true the bare statement is returned, ready to paste inside an
            // existing script block. When it is false the statement gets its own script element.
            if (InScript)
            {
                return MvcHtmlString.Create(script);
            }
            else
            {
                TagBuilder tagBuilder = new TagBuilder("script");
                tagBuilder.MergeAttribute("type", "text/javascript");
                // InnerHtml is assigned without encoding, so the quotes and braces of the JSON
                // reach the browser as runnable script.
                tagBuilder.InnerHtml = script;
                return MvcHtmlString.Create(tagBuilder.ToString());
            }
        }

        /// <summary>
        /// JS文件引用生产器
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="jsfiles"></param>
        /// <returns></returns>
        public static MvcHtmlString ScriptList(this HtmlHelper htmlHelper, params string[] jsfiles)
        {
            List<string> imports = new List<string>();
            foreach (string item in jsfiles)
            {
                // Null and empty entries are skipped, so optional paths can be passed without
                // checks.
                if (!item.IsNullOrEmpty())
                {
                    // Entries are classified by substring, and ".css" is tested first, so
                    // "a.css.js" becomes a link tag. Entries containing neither ".css" nor ".js"
                    // are dropped silently.
                    if (item.Contains(".css"))
                    {
                        TagBuilder linkTagBuilder = new TagBuilder("link");
                        // Unlike Stylesheet, no ~/Content prefix is added here; the path is only
                        // rewritten if it begins with "~".
                        linkTagBuilder.MergeAttribute("href", htmlHelper.ResolveUrl(item));
                        linkTagBuilder.MergeAttribute("type", "text/css");
                        linkTagBuilder.MergeAttribute("rel", "stylesheet");
                        imports.Add(linkTagBuilder.ToString());
                    }
                    else if (item.Contains(".js"))
                    {
                        TagBuilder tagBuilder = new TagBuilder("script");
                        tagBuilder.MergeAttribute("type", "text/javascript");
                        tagBuilder.MergeAttribute("src", htmlHelper.ResolveUrl(item));
                        imports.Add(tagBuilder.ToString());
                    }
                }
            }
            // When nothing was recognised the method returns MvcHtmlString.Empty instead of
            // joining an empty list.
            if (imports.Count == 0)
            {
                return MvcHtmlString.Empty;
            }
            // Tags are joined with a newline plus tab, so each appears on its own indented line in
            // the page source.
            return MvcHtmlString.Create(string.Join("\n\t", imports.ToArray()));
        }
        #endregion

        #region HTML标签扩展
        /// <summary>
        /// 图片标签
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="src"></param>
        /// <returns></returns>
        public static MvcHtmlString Img(this HtmlHelper htmlHelper, string src)
        {
            return Img(htmlHelper, src, null, null);
        }

        /// <summary>
        /// 图片标签
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="src"></param>
        /// <param name="htmlAttributes"></param>
        /// <returns></returns>
        public static MvcHtmlString Img(this HtmlHelper htmlHelper, string src, object htmlAttributes)
        {
            return Img(htmlHelper, src, null, htmlAttributes);
        }

        /// <summary>
        /// 图片标签
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="src"></param>
        /// <param name="name"></param>
        /// <param name="htmlAttributes"></param>
        /// <returns></returns>
        public static MvcHtmlString Img(this HtmlHelper htmlHelper, string src, string name, object htmlAttributes)
        {
            TagBuilder imgTagBuilder = new TagBuilder("img");
            // When a name is given it is set as the name attribute, and GenerateId derives the id
            // from it, replacing dots with underscores: "User.Photo" gives id "User_Photo".
            if (name.IsNotEmtpy())
            {
                imgTagBuilder.MergeAttribute("name", name, true);
                imgTagBuilder.GenerateId(name);
            }
            if (htmlAttributes != null)
            {
                // Caller attributes merge after name and id without replacing, so an id or name in
                // htmlAttributes is ignored when a name is passed.
                imgTagBuilder.MergeAttributes(htmlAttributes.ToHtmlAttributes());
            }
            // Only "~" paths are rewritten, so absolute and external image URLs pass through
            // unchanged.
            string imgUrl = htmlHelper.ResolveUrl(src);
            // src is merged last without replace, so a src supplied in htmlAttributes wins over
            // the resolved URL.
            imgTagBuilder.MergeAttribute("src", imgUrl);
            return MvcHtmlString.Create(imgTagBuilder.ToString());
        }

        /// <summary>
        /// 扩展标签
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="forName"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public static MvcHtmlString LabelEx(this HtmlHelper htmlHelper, string forName, string text)
        {
            return LabelEx(htmlHelper, forName, text, null);
        }
        public static MvcHtmlString LabelEx(this HtmlHelper htmlHelper, string forName, string text, object htmlAttributes)
        {
            TagBuilder tagBuilder = new TagBuilder("label");
            if (htmlAttributes != null)
            {
                tagBuilder.MergeAttributes(htmlAttributes.ToHtmlAttributes());
            }
            // for is merged after the caller's attributes without replace, so a "for" in
            // htmlAttributes takes precedence over forName.
            tagBuilder.MergeAttribute("for", forName);
            // The text is HTML-encoded, so any markup in it shows up as literal characters.
            tagBuilder.InnerHtml = HttpUtility.HtmlEncode(text);
            return MvcHtmlString.Create(tagBuilder.ToString());
        }

        /// <summary>
        /// 按钮
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="name"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public static MvcHtmlString Button(this HtmlHelper htmlHelper, string name, string text)
        {
            return Button(htmlHelper, name, text, "button", null);
        }

        public static MvcHtmlString Button(this HtmlHelper htmlHelper, string name, string text, object htmlAttributes)
        {
            return Button(htmlHelper, name, text, "button", htmlAttributes);
        }

        public static MvcHtmlString Button(this HtmlHelper htmlHelper, string name, string text, string type, object htmlAttributes)
        {
            TagBuilder tagBuilder = new TagBuilder("input");
            // type and, below, value are set before htmlAttributes is merged, so the caller's
            // attributes cannot change either of them.
            tagBuilder.MergeAttribute("type", type);
            if (name.IsNotEmtpy())
            {
                tagBuilder.MergeAttribute("name", name, true);
                // GenerateId turns dots in the name into underscores for the id, as in Img.
                tagBuilder.GenerateId(name);
            }
            tagBuilder.MergeAttribute("value", text);
            if (htmlAttributes != null)
            {
                tagBuilder.MergeAttributes(htmlAttributes.ToHtmlAttributes());
            }
            return MvcHtmlString.Create(tagBuilder.ToString());
        }

        /// <summary>
        /// 提交按钮
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="name"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public static MvcHtmlString SubmitButton(this HtmlHelper htmlHelper, string name, string text)
        {
            return SubmitButton(htmlHelper, name, text, null);
        }

        public static MvcHtmlString SubmitButton(this HtmlHelper htmlHelper, string name, string text, object htmlAttributes)
        {
            // Same input element as Button, with type "submit".
            return Button(htmlHelper, name, text, "submit", htmlAttributes);
        }

        /// <summary>
        /// 重置提交
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <returns></returns>
        public static MvcHtmlString ResetButton(this HtmlHelper htmlHelper, string name, string text)
        {
            return ResetButton(htmlHelper, name, text, null);
        }

        public static MvcHtmlString ResetButton(this HtmlHelper htmlHelper, string name, string text, object htmlAttributes)
        {
            // Same input element as Button, with type "reset".
            return Button(htmlHelper, name, text, "reset", htmlAttributes);
        }

        /// <summary>
        /// A链接标签
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="text"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public static MvcHtmlString Link(this HtmlHelper htmlHelper, string text, string url)
        {
            return Link(htmlHelper, text, url, null);
        }

        public static MvcHtmlString Link(this HtmlHelper htmlHelper, string text, string url, object htmlAttributes)
        {
            TagBuilder tagBuilder = new TagBuilder("a");
            // External and rooted URLs are kept as given. Caller attributes merge afterwards
            // without replace, so they cannot override href.
            tagBuilder.MergeAttribute("href", htmlHelper.ResolveUrl(url));
            if (htmlAttributes != null)
            {
                tagBuilder.MergeAttributes(htmlAttributes.ToHtmlAttributes());
            }
            // The link text is encoded, so it cannot inject markup into the anchor.
            tagBuilder.InnerHtml = HttpUtility.HtmlEncode(text);
            return MvcHtmlString.Create(tagBuilder.ToString());
        }

        #endregion

        #region 标签扩展
        /// <summary>
        /// 生产标签
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="tagName"></param>
        /// <param name="htmlValue"></param>
        /// <returns></returns>
        public static MvcHtmlString RenderTag(this HtmlHelper htmlHelper, string tagName, string htmlValue)
        {
            return RenderTag(htmlHelper, tagName, null, htmlValue, null);
        }

        /// <summary>
        /// 生产标签
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="tagName"></param>
        /// <param name="htmlAttributes"></param>
        /// <returns></returns>
        public static MvcHtmlString RenderTag(this HtmlHelper htmlHelper, string tagName, object htmlAttributes)
        {
            return RenderTag(htmlHelper, tagName, null, null, htmlAttributes);
        }

        /// <summary>
        /// 生产标签
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="tagName"></param>
        /// <param name="tagId"></param>
        /// <param name="htmlAttributes"></param>
        /// <returns></returns>
        public static MvcHtmlString RenderTag(this HtmlHelper htmlHelper, string tagName, string tagId, object htmlAttributes)
        {
            return RenderTag(htmlHelper, tagName, tagId, null, htmlAttributes);
        }

        /// <summary>
        /// 生产标签
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="tagName"></param>
        /// <param name="tagId"></param>
        /// <param name="htmlValue"></param>
        /// <returns></returns>
        public static MvcHtmlString RenderTag(this HtmlHelper htmlHelper, string tagName, string tagId, string htmlValue)
        {
            return RenderTag(htmlHelper, tagName, tagId, htmlValue, null);
        }

        /// <summary>
        /// 生产标签
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="tagName"></param>
        /// <param name="tagId"></param>
        /// <param name="htmlValue"></param>
        /// <param name="htmlAttributes"></param>
        /// <returns></returns>
        public static MvcHtmlString RenderTag(this HtmlHelper htmlHelper, string tagName, string tagId, string htmlValue, object htmlAttributes)
        {
            // tagName goes straight to TagBuilder, so any element can be produced. tagId fills
            // both name and id exactly as written, with no dot replacement, unlike Img and Button.
            TagBuilder tagBuilder = new TagBuilder(tagName);
            if (tagId.IsNotEmtpy())
            {
                tagBuilder.MergeAttribute("name", tagId, true);
                tagBuilder.MergeAttribute("id", tagId, true);
            }
            if (htmlAttributes != null)
            {
                // Merged after name and id without replace, so those two keep the tagId value when
                // one is given.
                tagBuilder.MergeAttributes(htmlAttributes.ToHtmlAttributes());
            }
            // A null htmlValue leaves the element empty. Any other value is inserted as raw HTML,
            // so plain text must be encoded by the caller, as RenderTagFor does.
            if (htmlValue != null)
            {
                tagBuilder.InnerHtml = htmlValue;
            }
            return MvcHtmlString.Create(tagBuilder.ToString());
        }

        /// <summary>
        /// Renders the property value inside a span element.
        /// </summary>
        public static MvcHtmlString RenderTagFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression)
        {
            return RenderTagFor(htmlHelper, expression, "span", null);
        }

        public static MvcHtmlString RenderTagFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression, string tagName)
        {
            return RenderTagFor(htmlHelper, expression, tagName, null);
        }

        public static MvcHtmlString RenderTagFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression, object htmlAttributes)
        {
            return RenderTagFor(htmlHelper, expression, "span", htmlAttributes);
        }

        public static MvcHtmlString RenderTagFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression, string tagName, object htmlAttributes)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            // For m => m.Customer.Name the expression text "Customer.Name" becomes the tag's name
            // and id.
            string tagId = ExpressionHelper.GetExpressionText(expression);
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);
            // Convert.ToString turns a null model into an empty string, and the value is
            // HTML-encoded before it becomes the inner content.
            return RenderTag(htmlHelper, tagName, tagId, HttpUtility.HtmlEncode(Convert.ToString(metadata.Model)), htmlAttributes);
        }

        #endregion

        #region 性别格式化
        public static MvcHtmlString ToSex<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression)
        {
            // Convert.ToBoolean reads the model value, and a null model counts as false. A true
            // value renders "女" and a false value renders "男".
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);
            return MvcHtmlString.Create(Convert.ToBoolean(metadata.Model) ? "女" : "男");
        }
        #endregion
    }
}
