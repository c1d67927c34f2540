<%@ Application Inherits="Example.MvcApplication" Language="C#" %>
