/*
 * Resolves the logged-in member from the UserState cookie and loads member rows from ZL_User.
 * GetLogin accepts the cookie only when IsSigned finds that its Sign, unprotected with the machine
 * key under the "UserState" purpose, equals its UserID text. GetSign produces that Sign when the
 * cookie is written, so both must use the same purpose string. CheckIsLogin redirects anonymous
 * requests to the login page, passing the current raw URL as ReturnUrl.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 会员
    /// </summary>
    public class B_User
    {
        /// <summary>
        /// 未登录时转到登录页，登录后回到本页
        /// </summary>
        public void CheckIsLogin()
        {
            if (GetLogin() == null)
            {
                HttpContext.Current.Response.Redirect("/User/Login.aspx?ReturnUrl=" + HttpUtility.UrlEncode(HttpContext.Current.Request.RawUrl));
            }
        }

        /// <summary>
        /// 当前登录的会员，取自 Cookie UserState 的 UserID（须与其 Sign 相符）；未登录时为 null
        /// </summary>
        public M_UserInfo GetLogin()
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies["UserState"];
            // A signed cookie whose member has since been deleted still yields null.
            return cookie == null || !IsSigned(cookie) ? null : GetUserByUserID(DataConverter.CLng(cookie["UserID"]));
        }

        /// <summary>
        /// 登录时写入 Cookie UserState 的 Sign：以本站密钥保护的 UserID，改写 UserID 即不再相符
        /// </summary>
        public static string GetSign(string userID)
        {
            return HttpServerUtility.UrlTokenEncode(MachineKey.Protect(Encoding.UTF8.GetBytes(userID), "UserState"));
        }

        private static bool IsSigned(HttpCookie cookie)
        {
            try
            {
                // A missing, tampered or malformed Sign throws somewhere in this chain, and the
                // catch treats that as unsigned.
                return Encoding.UTF8.GetString(MachineKey.Unprotect(HttpServerUtility.UrlTokenDecode(cookie["Sign"]), "UserState")) == cookie["UserID"];
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 会员信息，没有该会员时为 null
        /// </summary>
        public M_UserInfo GetUserByUserID(int userID)
        {
            DataTable dt = SqlHelper.ExecuteTable("SELECT * FROM ZL_User WHERE UserID=@p0", userID);
            // Only the first matching row is read.
            if (dt.Rows.Count < 1)
            {
                return null;
            }
            M_UserInfo info = new M_UserInfo();
            info.UserID = Convert.ToInt32(dt.Rows[0]["UserID"]);
            info.UserName = dt.Rows[0]["UserName"].ToString();
            info.TrueName = dt.Rows[0]["TrueName"].ToString();
            info.UserFace = dt.Rows[0]["UserFace"].ToString();
            return info;
        }

        /// <summary>
        /// 会员的基本信息（姓名、头像）
        /// </summary>
        public M_UserInfo GetUserBaseByuserid(int userid)
        {
            // Runs the same full lookup, so it also returns null when there is no such member.
            return GetUserByUserID(userid);
        }
    }
}
