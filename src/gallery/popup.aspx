<%@ Page Language="C#" AutoEventWireup="false" Inherits="gallery.popup" %>
<html><body>
<img src='<%= Server.HtmlEncode(Request["img"]) %>'><br>
<asp:Label id="lblDesc" runat="server">No description.</asp:Label>
</body></html>
