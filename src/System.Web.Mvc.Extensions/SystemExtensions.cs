/*
 * Internal helper extensions for string checks, formatting, null-safe conversion and turning
 * anonymous objects into HTML attribute dictionaries.
 */
using System.Web.Routing;

namespace System.Web.Mvc.Extensions
{
    internal static class SystemExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
        public static bool IsNotEmtpy(this string value)
        {
            return !IsNullOrEmpty(value);
        }
        public static String Formats(this String value, params object[] args)
        {
            return String.Format(value, args);
        }
        /// <summary>
        /// Returns defValue for null and Convert.ToString otherwise. A call with no arguments binds
        /// to the instance object.ToString, so this extension is only chosen when a default is
        /// passed.
        /// </summary>
        public static string ToString(this object value, string defValue = "")
        {
            if (value == null)
            {
                return defValue;
            }
            return Convert.ToString(value);
        }
        internal static RouteValueDictionary ToHtmlAttributes(this object htmlAttributes)
        {
            return HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
        }
    }
}
