<%@ Page Language="C#" AutoEventWireup="false" Inherits="gallery._Default" %>
<html><body><form runat="server">
<asp:DataList id="dlFiles" runat="server" RepeatColumns="4"><ItemTemplate>
<a href='popup.aspx?img=images/<%# Eval("Name") %>'><img src='images/thumb/<%# Eval("Name") %>'></a>
</ItemTemplate></asp:DataList>
<asp:Label id="Label1" runat="server" /> pictures
</form></body></html>
