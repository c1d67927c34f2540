/*
 * Radio-button helpers that render each option as a radio input nested inside a label together
 * with the encoded option text, so clicking the text selects the button. RadioButtonEx builds that
 * markup. The model-bound variants work out the checked state from the model value and use the
 * expression text as the group name. Options can come from SelectListItem sequences, from
 * dictionaries, which are converted to SelectListItems, or from enum members. Each option gets its
 * own id, built from the group name or member name plus an index or value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace System.Web.Mvc.Extensions.Html
{
    public static class RadioExtensions
    {
        public static MvcHtmlString RadioButtonEx(this HtmlHelper htmlHelper, string name, string id, object value, string optionLabel)
        {
            return RadioButtonEx(htmlHelper, name, id, value, optionLabel, false, null);
        }

        public static MvcHtmlString RadioButtonEx(this HtmlHelper htmlHelper, string name, string id, object value, string optionLabel, bool isChecked)
        {
            return RadioButtonEx(htmlHelper, name, id, value, optionLabel, isChecked, null);
        }

        public static MvcHtmlString RadioButtonEx(this HtmlHelper htmlHelper, string name, string id, object value, string optionLabel, object htmlAttributes)
        {
            return RadioButtonEx(htmlHelper, name, id, value, optionLabel, false, htmlAttributes);
        }

        public static MvcHtmlString RadioButtonEx(this HtmlHelper htmlHelper, string name, string id, object value, string optionLabel, bool isChecked, object htmlAttributes)
        {
            TagBuilder inputTagBuilder = new TagBuilder("input");
            inputTagBuilder.MergeAttribute("type", "radio");
            inputTagBuilder.MergeAttribute("name", name, true);
            // Without an id the name doubles as the id. The list helpers always pass an id, which
            // keeps the buttons within one group distinct.
            inputTagBuilder.MergeAttribute("id", id.IsNotEmtpy() ? id : name, true);
            // A null value leaves out the value attribute entirely.
            if (value != null)
                inputTagBuilder.MergeAttribute("value", Convert.ToString(value));
            if (isChecked)
                inputTagBuilder.MergeAttribute("checked", "checked");
            TagBuilder labelTagBuilder = new TagBuilder("label");
            // Nesting the input inside the label, ahead of the encoded text, ties the label to the
            // input without needing a for attribute.
            labelTagBuilder.InnerHtml = inputTagBuilder.ToString() + (optionLabel.IsNullOrEmpty() ? "" : HttpUtility.HtmlEncode(optionLabel));
            // htmlAttributes are applied to the label, not to the input.
            if (htmlAttributes != null)
                labelTagBuilder.MergeAttributes(htmlAttributes.ToHtmlAttributes());
            return MvcHtmlString.Create(labelTagBuilder.ToString());
        }

        public static MvcHtmlString RadioButtonForEx<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string id, object checkValue, string optionLabel)
        {
            return htmlHelper.RadioButtonForEx(expression, id, checkValue, optionLabel, null);
        }

        public static MvcHtmlString RadioButtonForEx<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, string id, object checkValue, string optionLabel, object htmlAttributes)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");
            string expressionText = ExpressionHelper.GetExpressionText(expression);
            ModelMetadata modelMetadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);
            bool isChecked = false;
            // A null model leaves the option unchecked.
            if (modelMetadata.Model != null)
            {
                if (modelMetadata.Model.GetType().IsEnum)
                {
                    // For enum models, an int checkValue is compared with the enum's numeric
                    // value, so Closed = 2 matches 2. Any other checkValue is compared with the
                    // member name through string Equals, so only a string such as "Closed" can
                    // match.
                    isChecked = checkValue.GetType() == typeof(int) ? (int)modelMetadata.Model == (int)checkValue : modelMetadata.Model.ToString().Equals(checkValue);
                }
                else
                {
                    // Object Equals requires matching types: a boxed long 1 does not equal an int
                    // 1.
                    isChecked = modelMetadata.Model.Equals(checkValue);
                }
            }
            return htmlHelper.RadioButtonEx(expressionText, id, checkValue, optionLabel, isChecked, htmlAttributes);
        }

        public static MvcHtmlString RadioButtonListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IEnumerable<SelectListItem> selectlist)
        {
            return htmlHelper.RadioButtonListFor(expression, selectlist, null);
        }

        public static MvcHtmlString RadioButtonListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IEnumerable<SelectListItem> selectlist, object htmlAttributes)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");
            string expressionText = ExpressionHelper.GetExpressionText(expression);
            StringBuilder stringBuilder = new StringBuilder();
            // index starts at 1, so ids run Expr_1, Expr_2 and so on, in list order. Each item's
            // Selected flag decides whether it is checked, and the model value is not consulted.
            int index = 0;
            foreach (SelectListItem item in selectlist)
            {
                index++;
                stringBuilder.AppendLine(htmlHelper.RadioButtonEx(expressionText, expressionText + "_" + index, item.Value, item.Text, item.Selected, htmlAttributes).ToHtmlString());
            }
            return MvcHtmlString.Create(stringBuilder.ToString());
        }

        public static MvcHtmlString RadioButtonListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IDictionary<string, TProperty> selectlist)
        {
            return htmlHelper.RadioButtonListFor(expression, selectlist, null);
        }

        public static MvcHtmlString RadioButtonListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, IDictionary<string, TProperty> selectlist, object htmlAttributes)
        {
            ModelMetadata modelMetadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);
            TProperty selectedData = default(TProperty);
            try
            {
                // If the cast throws, for instance when a null model is unboxed to a value type,
                // selectedData stays at default(TProperty), such as 0 for int, and that value is
                // compared with each entry.
                selectedData = (TProperty)modelMetadata.Model;
            }
            catch
            {
            }
            // Keys become the label text and values the submitted value. Selected uses static
            // object.Equals, so boxed values compare by value and two nulls match. The projection
            // is lazy and runs when the list overload iterates it.
            IEnumerable<SelectListItem> items = selectlist.Select(x => new SelectListItem()
            {
                Text = x.Key,
                Value = Convert.ToString(x.Value),
                Selected = Equals(x.Value, selectedData)
            });
            return htmlHelper.RadioButtonListFor(expression, items, htmlAttributes);
        }

        public static MvcHtmlString RadioButtonEnums<T>(this HtmlHelper htmlHelper, string name)
        {
            return htmlHelper.RadioButtonEnums<T>(name, null);
        }

        public static MvcHtmlString RadioButtonEnums<T>(this HtmlHelper htmlHelper, string name, object htmlAttributes)
        {
            Type type = typeof(T);
            // Options follow Enum.GetNames order, which is sorted by underlying value. Each value
            // is unboxed to int, so T must be an enum with int values. For name "Gender" and
            // member Male = 1, the option has id "Gender_1", value "1" and label "Male".
            string[] names = Enum.GetNames(type);
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string enumName in names)
            {
                string enumValue = ((int)Enum.Parse(type, enumName)).ToString();
                // No checked flag is passed, so every button starts unchecked. Append adds no
                // separator between the options.
                stringBuilder.Append(htmlHelper.RadioButtonEx(name, name + "_" + enumValue, enumValue, enumName, htmlAttributes));
            }
            return MvcHtmlString.Create(stringBuilder.ToString());
        }

        public static MvcHtmlString RadioButtonEnumsFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            return htmlHelper.RadioButtonEnumsFor(expression, null);
        }

        public static MvcHtmlString RadioButtonEnumsFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression, object htmlAttributes)
        {
            ModelMetadata modelMetadata = ModelMetadata.FromLambdaExpression(expression, htmlHelper.ViewData);
            // The enum type comes from the metadata's ModelType rather than from the runtime
            // value, so the full list is built even when the model is null.
            Type modelType = modelMetadata.ModelType;
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string enumName in Enum.GetNames(modelType))
            {
                int enumValue = (int)Enum.Parse(modelType, enumName);
                // Ids are member name plus value, such as Active_1, and do not include the
                // property name.
                string radioId = enumName + "_" + enumValue;
                // Each option passes an int checkValue, so the enum branch of RadioButtonForEx
                // compares numeric values to decide which button is checked.
                stringBuilder.AppendLine(htmlHelper.RadioButtonForEx(expression, radioId, enumValue, enumName, htmlAttributes).ToString());
            }
            return MvcHtmlString.Create(stringBuilder.ToString());
        }
    }
}
