/*
 * Renders HTML select elements from an enum type or from a dictionary mapping display text to
 * values, optionally led by a placeholder option. Each family of overloads fills in a missing
 * name, label, selection and attributes, then forwards to one full overload that builds the
 * markup. DropDownKeyListFor reads the field name and current value from a model expression and
 * hands them to DropDownKeyList. The placeholder uses a "text|value" form, and an option is marked
 * selected when its value equals the selected value.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace System.Web.Mvc.Extensions.Html
{
    public static partial class SelectExtensions
    {
        public static MvcHtmlString EnumDropDownList<T>(this HtmlHelper htmlHelper)
        {
            // Without a label the selection defaults to default(T), so an enum member with value
            // 0, if one exists, comes out preselected.
            return EnumDropDownList<T>(htmlHelper, null, null, default(T), null);
        }
        public static MvcHtmlString EnumDropDownList<T>(this HtmlHelper htmlHelper, string name)
        {
            return EnumDropDownList<T>(htmlHelper, name, null, default(T), null);
        }
        public static MvcHtmlString EnumDropDownList<T>(this HtmlHelper htmlHelper, string name, string optionLabel)
        {
            // With a label the selection is the enum value -1, so no member is preselected unless
            // the enum defines -1, which leaves the placeholder showing.
            return EnumDropDownList<T>(htmlHelper, name, optionLabel, (T)Enum.ToObject(typeof(T), -1), null);
        }
        public static MvcHtmlString EnumDropDownList<T>(this HtmlHelper htmlHelper, string name, T selectedValue)
        {
            return EnumDropDownList<T>(htmlHelper, name, null, selectedValue, null);
        }
        public static MvcHtmlString EnumDropDownList<T>(this HtmlHelper htmlHelper, string name, string optionLabel, T selectedValue)
        {
            return EnumDropDownList<T>(htmlHelper, name, optionLabel, selectedValue, null);
        }
        public static MvcHtmlString EnumDropDownList<T>(this HtmlHelper htmlHelper, string name, object htmlAttributes)
        {
            return EnumDropDownList<T>(htmlHelper, name, null, default(T), htmlAttributes);
        }
        public static MvcHtmlString EnumDropDownList<T>(this HtmlHelper htmlHelper, string name, string optionLabel, object htmlAttributes)
        {
            return EnumDropDownList<T>(htmlHelper, name, optionLabel, (T)Enum.ToObject(typeof(T), -1), htmlAttributes);
        }
        public static MvcHtmlString EnumDropDownList<T>(this HtmlHelper htmlHelper, string name, T selectedValue, object htmlAttributes)
        {
            return EnumDropDownList<T>(htmlHelper, name, null, selectedValue, htmlAttributes);
        }
        public static MvcHtmlString EnumDropDownList<T>(this HtmlHelper htmlHelper, string name, string optionLabel, T selectedValue, object htmlAttributes)
        {
            Type enumType = typeof(T);
            // Only enum types are accepted; any other T throws before any markup is built.
            if (!enumType.IsEnum)
            {
                throw new Exception("需要是枚举类型!");
            }
            var selectTagBuilder = new TagBuilder("select");
            // Name and id are set only for a non-empty name, so without one, and without a name in
            // htmlAttributes, the select is not submitted with a form.
            if(!string.IsNullOrEmpty(name)){
                selectTagBuilder.MergeAttribute("name",name,true);
                selectTagBuilder.MergeAttribute("id",name,true);
            }
            if (htmlAttributes != null)
            {
                selectTagBuilder.MergeAttributes(htmlAttributes.ToHtmlAttributes());
            }
            var items = Enum.GetNames(enumType);
            if (optionLabel.IsNotEmtpy())
            {
                // A label such as "All|0" becomes an option with text All and value 0. Any other
                // number of parts, e.g. "All" alone, uses the value -1. Both parts are
                // HTML-encoded.
                var optionItem = optionLabel.Split('|');
                var text = optionItem[0];
                var val = optionItem.Length == 2 ? optionItem[1] : "-1";
                selectTagBuilder.InnerHtml += string.Format("<option value=\"{1}\">{0}</option>", HttpUtility.HtmlEncode(text), HttpUtility.HtmlEncode(val));
            }
            // Enum.GetNames returns names ordered by underlying value. Each name is parsed back to
            // its value, which is compared with selectedValue and written as the option's integer
            // value, while the name itself becomes the option text.
            foreach (var item in items)
            {
                object enumValue = Enum.Parse(enumType, item);
                var itemTag = new TagBuilder("option");
                if (selectedValue != null && selectedValue.Equals(enumValue))
                {
                    itemTag.MergeAttribute("selected", "selected");
                }
                itemTag.MergeAttribute("value", ((int)enumValue).ToString());
                itemTag.InnerHtml = item;
                selectTagBuilder.InnerHtml += itemTag.ToString();
            }
            return MvcHtmlString.Create(selectTagBuilder.ToString());
        }

        /// <summary>
        /// selectedValue defaults to default(T), so for a value type such as int an entry whose
        /// value is 0 is preselected.
        /// </summary>
        public static MvcHtmlString DropDownKeyList<T>(this HtmlHelper htmlHelper, string name, Dictionary<string, T> list)
        {
            return DropDownKeyList<T>(htmlHelper, name, list, null, default(T), null);
        }

        public static MvcHtmlString DropDownKeyList<T>(this HtmlHelper htmlHelper, String name, Dictionary<string, T> list, T selectedValue)
        {
            return DropDownKeyList<T>(htmlHelper, name, list, null, selectedValue, null);
        }

        public static MvcHtmlString DropDownKeyList<T>(this HtmlHelper htmlHelper, String name, Dictionary<string, T> list, T selectedValue, object htmlAttributes)
        {
            return DropDownKeyList<T>(htmlHelper, name, list, null, selectedValue, htmlAttributes);
        }

        public static MvcHtmlString DropDownKeyList<T>(this HtmlHelper htmlHelper, String name, Dictionary<string, T> list, String optionLabel)
        {
            return DropDownKeyList<T>(htmlHelper, name, list, optionLabel, default(T), null);
        }

        public static MvcHtmlString DropDownKeyList<T>(this HtmlHelper htmlHelper, String name, Dictionary<string, T> list, String optionLabel, T selectedValue)
        {
            return DropDownKeyList<T>(htmlHelper, name, list, optionLabel, selectedValue, null);
        }

        public static MvcHtmlString DropDownKeyList<T>(this HtmlHelper htmlHelper, String name, Dictionary<string, T> list, String optionLabel, T selectedValue, object htmlAttributes)
        {
            var selectTagBuilder = new TagBuilder("select");
            if (name.IsNotEmtpy())
            {
                selectTagBuilder.MergeAttribute("name", name, true);
                selectTagBuilder.MergeAttribute("id", name, true);
            }
            if (htmlAttributes != null)
            {
                selectTagBuilder.MergeAttributes(htmlAttributes.ToHtmlAttributes());
            }
            if (optionLabel.IsNotEmtpy())
            {
                var optionItem = optionLabel.Split('|');
                var text = optionItem[0];
                var val = optionItem.Length == 2 ? optionItem[1] : "-1";
                selectTagBuilder.InnerHtml += string.Format("<option value=\"{1}\">{0}</option>", HttpUtility.HtmlEncode(text), HttpUtility.HtmlEncode(val));
            }
            // Options follow the dictionary's enumeration order. The key becomes the encoded
            // display text, and Convert.ToString of the value becomes the value attribute. The
            // static Equals lets a null selectedValue match a null entry value.
            foreach (var item in list)
            {
                var itemTag = new TagBuilder("option");
                if (Equals(item.Value, selectedValue))
                {
                    itemTag.MergeAttribute("selected", "selected");
                }
                itemTag.MergeAttribute("value", Convert.ToString(item.Value));
                itemTag.InnerHtml = HttpUtility.HtmlEncode(item.Key);
                selectTagBuilder.InnerHtml += itemTag.ToString();
            }
            return MvcHtmlString.Create(selectTagBuilder.ToString());
        }
        public static MvcHtmlString DropDownKeyListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Dictionary<string, TProperty> list)
        {
            return DropDownKeyListFor<TModel, TProperty>(htmlHelper, expression, list, null, null);
        }

        public static MvcHtmlString DropDownKeyListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Dictionary<string, TProperty> list, String optionLabel)
        {
            return DropDownKeyListFor<TModel, TProperty>(htmlHelper, expression, list, optionLabel, null);
        }

        public static MvcHtmlString DropDownKeyListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Dictionary<string, TProperty> list, object htmlAttributes)
        {
            return DropDownKeyListFor<TModel, TProperty>(htmlHelper, expression, list, null, htmlAttributes);
        }

        public static MvcHtmlString DropDownKeyListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, Dictionary<string, TProperty> list, String optionLabel, object htmlAttributes)
        {
            // The expression text, e.g. "Category" for m => m.Category, becomes the select's name
            // and id.
            string name = ExpressionHelper.GetExpressionText(expression);
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);

            var selectedValue = default(TProperty);
            // If the model value cannot be cast to TProperty, such as a null model for a
            // non-nullable value type, the exception is swallowed and default(TProperty) is used.
            // That default can preselect an entry whose value equals it.
            try
            {
                selectedValue = (TProperty)metadata.Model;
            }
            catch
            {
            }

            return DropDownKeyList(htmlHelper, name, list, optionLabel, selectedValue, htmlAttributes);

        }

    }
}
