/*
 * Renders a checkbox input wrapped in a label element, with optional HTML-encoded caption text
 * after the input. The short CheckBoxEx overloads default to unchecked and no extra attributes,
 * then forward to the full overload. CheckBoxForEx derives the field name and checked state from a
 * model expression and calls the same full overload, so all markup is built in one place.
 */
using System.Linq.Expressions;
using System.Web.Mvc.Html;
using System.Web.Routing;

namespace System.Web.Mvc.Extensions.Html
{
    public static class CheckBoxExtensions
    {
        public static MvcHtmlString CheckBoxEx(this HtmlHelper htmlHelper, string name, object value, string optionLabel)
        {
            return CheckBoxEx(htmlHelper, name, value, optionLabel, false, null);
        }
        public static MvcHtmlString CheckBoxEx(this HtmlHelper htmlHelper, string name, object value, string optionLabel, bool isChecked)
        {
            return CheckBoxEx(htmlHelper, name, value, optionLabel, isChecked, null);
        }
        public static MvcHtmlString CheckBoxEx(this HtmlHelper htmlHelper, string name, object value, string optionLabel, object htmlAttributes)
        {
            return CheckBoxEx(htmlHelper, name, value, optionLabel, false, htmlAttributes);
        }
        /// <summary>
        /// Builds the input first and serializes it into the label's inner HTML, so any change to
        /// the input's attributes must happen before that point. The name doubles as the id, and
        /// htmlAttributes go onto the label rather than the input.
        /// </summary>
        public static MvcHtmlString CheckBoxEx(this HtmlHelper html, string name, object value, string optionLabel, bool isChecked, object htmlAttributes)
        {
            // input builder
            TagBuilder inputTagBuilder = new TagBuilder("input");

            inputTagBuilder.MergeAttribute("type", "checkbox");
            inputTagBuilder.MergeAttribute("name", name, true);
            inputTagBuilder.MergeAttribute("id", name, true);

            // A null value leaves out the value attribute entirely; otherwise Convert.ToString
            // supplies its text form, e.g. 5 becomes "5".
            if (value != null)
            {
                inputTagBuilder.MergeAttribute("value", Convert.ToString(value));
            }

            if (isChecked) 
            {
                inputTagBuilder.MergeAttribute("checked", "checked");
            }

            // label builder
            TagBuilder labelTagBuilder = new TagBuilder("label");
            labelTagBuilder.InnerHtml = inputTagBuilder.ToString() + (optionLabel.IsNullOrEmpty() ? "" : HttpUtility.HtmlEncode(optionLabel));
            if (htmlAttributes != null) 
            {
                labelTagBuilder.MergeAttributes(htmlAttributes.ToHtmlAttributes());
            }

            return MvcHtmlString.Create(labelTagBuilder.ToString());
        }
        public static MvcHtmlString CheckBoxForEx<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, object checkValue, string optionLabel)
        {
            return CheckBoxForEx<TModel, TProperty>(htmlHelper, expression, checkValue, optionLabel, null);
        }
        public static MvcHtmlString CheckBoxForEx<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, object checkValue, string optionLabel, object htmlAttributes)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            string name = ExpressionHelper.GetExpressionText(expression);
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);


            // The box is checked when the model is boolean true or equals checkValue.
            // Object.Equals on boxed values also compares types, so a model int 3 matches a
            // checkValue of 3 but not 3L. A null model stays unchecked.
            bool isChecked = false;
            if (metadata.Model != null)
            {
                isChecked = metadata.Model.Equals(true) || metadata.Model.Equals(checkValue);
            }

            return CheckBoxEx(htmlHelper, name, checkValue, optionLabel, isChecked, htmlAttributes);

        }
    }
}
