<%@ Page Language="C#" AutoEventWireup="false" Inherits="AspxOS_EvviTor.AspxOS_Upload" %>
<form id="Reg" runat="server" enctype="multipart/form-data" style="margin:0">
<input type="file" id="UpFileName" runat="server" size="20" /> <asp:Button id="Up" runat="server" Text="上 传" /><asp:TextBox id="Sel" runat="server" Visible="false" />
</form>
</body></html>
