/*
 * Checks the HTML that the form extensions render for check boxes, radio buttons, radio lists and
 * drop-down lists. Whole strings are compared where markup order matters, and substrings where
 * only the checked or selected state does. The shared model has Name "Tom", Female true, Age 2 and
 * Color Green, and those values decide which entries come out checked or selected.
 */
using System.Collections.Generic;
using System.Web.Mvc.Extensions.Html;
using Xunit;

namespace System.Web.Mvc.Extensions.Tests
{
    public class FormExtensionsTests
    {
        private readonly HtmlHelper<Person> html = Html.For(new Person { Name = "Tom", Female = true, Age = 2, Color = Color.Green });

        [Fact]
        public void CheckBoxInsideItsLabel()
        {
            // The attributes object lands on the label, not the input, and the label text is
            // HTML-encoded. With a null value and null text, neither value nor checked is written.
            Assert.Equal("<label class=\"c\"><input checked=\"checked\" id=\"ok\" name=\"ok\" type=\"checkbox\" value=\"1\"></input>&lt;OK&gt;</label>", html.CheckBoxEx("ok", 1, "<OK>", true, new { @class = "c" }).ToString());
            Assert.Equal("<label><input id=\"ok\" name=\"ok\" type=\"checkbox\"></input></label>", html.CheckBoxEx("ok", null, null).ToString());
        }

        [Fact]
        public void CheckBoxForCheckedByTrueOrAnEqualValue()
        {
            // An input is checked when the bound property is true (Female, whatever the value
            // "yes") or when it equals the value ("Tom"). "Ann", or a null Name, leaves it
            // unchecked.
            Assert.Contains("checked=\"checked\" id=\"Female\"", html.CheckBoxForEx(m => m.Female, "yes", "Female").ToString());
            Assert.Contains("checked=\"checked\" id=\"Name\"", html.CheckBoxForEx(m => m.Name, "Tom", "Tom").ToString());
            Assert.DoesNotContain("checked", html.CheckBoxForEx(m => m.Name, "Ann", "Ann").ToString());
            Assert.DoesNotContain("checked", Html.For(new Person()).CheckBoxForEx(m => m.Name, "Tom", "Tom").ToString());
        }

        [Fact]
        public void RadioButtonInsideItsLabel()
        {
            // The id is passed in rather than derived from the name. Below, Age_3 stays unchecked
            // while Age_2 is checked, because Age is 2.
            Assert.Equal("<label><input checked=\"checked\" id=\"sex_1\" name=\"sex\" type=\"radio\" value=\"1\"></input>&lt;Male&gt;</label>", html.RadioButtonEx("sex", "sex_1", 1, "<Male>", true).ToString());
            Assert.Equal("<label><input id=\"Age_3\" name=\"Age\" type=\"radio\" value=\"3\"></input>3</label>", html.RadioButtonForEx(m => m.Age, "Age_3", 3, "3").ToString());
            Assert.Contains("checked=\"checked\"", html.RadioButtonForEx(m => m.Age, "Age_2", 2, "2").ToString());
        }

        [Fact]
        public void RadioButtonForEnumModelChecksIntOrName()
        {
            // Green is 2, so an enum property matches either the number 2 or the name "Green", but
            // not 1.
            Assert.Contains("checked", html.RadioButtonForEx(m => m.Color, null, 2, "Green").ToString());
            Assert.DoesNotContain("checked", html.RadioButtonForEx(m => m.Color, null, 1, "Red").ToString());
            Assert.Contains("checked", html.RadioButtonForEx(m => m.Color, null, "Green", "Green").ToString());
        }

        [Fact]
        public void RadioListFromItemsOrDictionary()
        {
            var items = new[] { new SelectListItem { Text = "A", Value = "a" }, new SelectListItem { Text = "B", Value = "b", Selected = true } };
            // Ids join the property name and the 1-based position, and each label is followed by
            // "\n". The Selected item is checked even though Name is "Tom".
            Assert.Equal("<label><input id=\"Name_1\" name=\"Name\" type=\"radio\" value=\"a\"></input>A</label>\n<label><input checked=\"checked\" id=\"Name_2\" name=\"Name\" type=\"radio\" value=\"b\"></input>B</label>\n", html.RadioButtonListFor(m => m.Name, items).ToString());
            var ages = new Dictionary<string, int> { { "one", 1 }, { "two", 2 } };
            // Keys become label text and values become input values, so "two" is checked because 2
            // equals Age.
            Assert.Equal("<label><input id=\"Age_1\" name=\"Age\" type=\"radio\" value=\"1\"></input>one</label>\n<label><input checked=\"checked\" id=\"Age_2\" name=\"Age\" type=\"radio\" value=\"2\"></input>two</label>\n", html.RadioButtonListFor(m => m.Age, ages).ToString());
        }

        [Fact]
        public void RadioListOfEnumMembers()
        {
            // Without a model, ids use the given name with the member value and the labels are not
            // separated. The For form uses the member name (Red_1), adds "\n" and checks Green.
            Assert.Equal("<label><input id=\"c_1\" name=\"c\" type=\"radio\" value=\"1\"></input>Red</label><label><input id=\"c_2\" name=\"c\" type=\"radio\" value=\"2\"></input>Green</label>", html.RadioButtonEnums<Color>("c").ToString());
            Assert.Equal("<label><input id=\"Red_1\" name=\"Color\" type=\"radio\" value=\"1\"></input>Red</label>\n<label><input checked=\"checked\" id=\"Green_2\" name=\"Color\" type=\"radio\" value=\"2\"></input>Green</label>\n", html.RadioButtonEnumsFor(m => m.Color).ToString());
        }

        [Fact]
        public void EnumDropDownWithOptionLabelAndSelectedValue()
        {
            // "text|value" splits at the pipe, and the text is encoded. With no pipe the value is
            // -1, and a null name drops id and name from the select.
            Assert.Equal("<select id=\"Color\" name=\"Color\"><option value=\"0\">Pick &amp; go</option><option value=\"1\">Red</option><option selected=\"selected\" value=\"2\">Green</option></select>", html.EnumDropDownList("Color", "Pick & go|0", Color.Green).ToString());
            Assert.StartsWith("<select><option value=\"-1\">Any</option>", html.EnumDropDownList<Color>(null, "Any").ToString());
            Assert.DoesNotContain("selected", html.EnumDropDownList<DayOfWeek>("day", "Any").ToString());
            // Assert.Throws requires exactly Exception, not a derived type.
            Assert.Throws<Exception>(() => html.EnumDropDownList<int>("Age"));
        }

        [Fact]
        public void DropDownFromDictionaryKeys()
        {
            var ages = new Dictionary<string, int> { { "<one>", 1 }, { "two", 2 } };
            // Keys become encoded option text and the attributes go on the select. The For form
            // selects from Age 2 and adds no option label.
            Assert.Equal("<select class=\"s\" id=\"age\" name=\"age\"><option value=\"-1\">Any</option><option value=\"1\">&lt;one&gt;</option><option selected=\"selected\" value=\"2\">two</option></select>", html.DropDownKeyList("age", ages, "Any", 2, new { @class = "s" }).ToString());
            Assert.Equal("<select id=\"Age\" name=\"Age\"><option value=\"1\">&lt;one&gt;</option><option selected=\"selected\" value=\"2\">two</option></select>", html.DropDownKeyListFor(m => m.Age, ages).ToString());
        }
    }
}
