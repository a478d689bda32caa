<%@ Page Language="C#" AutoEventWireup="true" CodeFile="FriendMyAttend.aspx.cs" Inherits="User_UserFriend_FriendMyAttend" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我关注的人</title>
</head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="HiddenUserID" runat="server" />
<h1><asp:Label ID="LblSiteName" runat="server" /> 我关注的人</h1>
<asp:GridView ID="gvGroup" runat="server" DataKeyNames="ID" AutoGenerateColumns="false" ShowHeader="false">
<Columns><asp:TemplateField><ItemTemplate><asp:LinkButton ID="lbtnGroup" runat="server" Text='<%# HttpUtility.HtmlEncode(Eval("GroupName")) %>' OnClick="lbtnGroup_Click" /></ItemTemplate></asp:TemplateField></Columns>
</asp:GridView>
<asp:DataList ID="DataList1" runat="server" DataKeyField="ID">
<ItemTemplate>
<img src='<%# GetPic(Eval("FriendID").ToString()) %>' alt="" />
<%# GetName(Eval("FriendID").ToString()) %>
<asp:LinkButton ID="LinkButton2" runat="server" OnClick="LinkButton2_Click">删除</asp:LinkButton>
</ItemTemplate>
</asp:DataList>
<p>共关注 <asp:Label ID="Allnum" runat="server" /> 人
<asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Nextpage" runat="server" /> <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
第 <asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" /> 页 每页 <asp:Label ID="pagess" runat="server" /> 人
转到 <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /> 页</p>
<p>用户名 <asp:TextBox ID="FriendName" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="search_Click" /></p>
</form>
</body>
</html>
