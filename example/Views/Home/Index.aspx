<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<Example.Controllers.Order>" %>
<!DOCTYPE html>
<html>
<head>
    <title>Orders</title>
    <%= Html.Stylesheet("site.css") %>
    <%= Html.ScriptInclude() %>
</head>
<body>
    <%= Html.DropDownKeyListFor(m => m.Size, new Dictionary<string, int> { { "Small", 1 }, { "Large", 2 } }, "Size|") %>
    <%= Html.RadioButtonEnumsFor(m => m.Day) %>
    <%= Html.CheckBoxForEx(m => m.Gift, true, "Gift") %>
    <%= Html.Pager(10, 95) %>
</body>
</html>
