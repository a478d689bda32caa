<%@ Page Language="C#" %>
<%-- Stand-in for the wider site's sign-in page (not part of this project): it signs in the user
     whose UserID it is given, by setting the UserState cookie (signed by B_User.GetSign), and goes back to ReturnUrl. --%>
<script runat="server">
protected void Page_Load(object sender, EventArgs e)
{
    if (Request["UserID"] == null)
        return;
    HttpCookie cookie = new HttpCookie("UserState");
    cookie["UserID"] = Request["UserID"];
    cookie["Sign"] = EvreTix.BLL.B_User.GetSign(Request["UserID"]);
    cookie.Path = "/";
    Response.Cookies.Add(cookie);
    Response.Redirect(Request["ReturnUrl"] ?? "/User/UserFriend/Default.aspx");
}
</script>
<!DOCTYPE html>
<html><body><form method="get">
UserID <input name="UserID" /><input type="hidden" name="ReturnUrl" value="<%= HttpUtility.HtmlAttributeEncode(Request["ReturnUrl"]) %>" />
<input type="submit" value="Sign in" />
</form></body></html>
