<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="User_UserFriend_Default" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的好友</title>
<script type="text/javascript">
function SpanClick(curid, groupID) { location.href = "?ToGroup=" + groupID + "&curid=" + curid; }
</script>
</head>
<body>
<form id="form1" runat="server">
<h1><asp:Label ID="LblSiteName" runat="server" /> 我的好友</h1>
<asp:GridView ID="gvGroup" runat="server" DataKeyNames="ID" AutoGenerateColumns="false" ShowHeader="false">
<Columns><asp:TemplateField><ItemTemplate><asp:LinkButton ID="lbtnGroup" runat="server" Text='<%# HttpUtility.HtmlEncode(Eval("GroupName")) %>' OnClick="lbtnGroup_Click" /></ItemTemplate></asp:TemplateField></Columns>
</asp:GridView>
<asp:DataList ID="DataList1" runat="server" DataKeyField="ID">
<ItemTemplate>
<img src='<%# GetPic(Eval("FriendID").ToString()) %>' alt="" />
<%# GetName(Eval("FriendID").ToString()) %>
<asp:LinkButton ID="LinkButton2" runat="server" OnClick="LinkButton2_Click">删除</asp:LinkButton>
<%# ShowDivStr(Eval("UserID").ToString(), Eval("ID").ToString()) %>
</ItemTemplate>
</asp:DataList>
<p>共 <asp:Label ID="Allnum" runat="server" /> 个好友
<asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Nextpage" runat="server" /> <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
第 <asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" /> 页 每页 <asp:Label ID="pagess" runat="server" /> 个
转到 <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /> 页</p>
<p><asp:TextBox ID="TextBox1" runat="server" /> <asp:Button ID="Button1" runat="server" Text="搜索好友" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
