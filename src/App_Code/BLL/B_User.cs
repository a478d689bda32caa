using System;
using System.Data;
using System.Web;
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
        /// 当前登录的会员，取自 Cookie UserState 的 UserID；未登录时为 null
        /// </summary>
        public M_UserInfo GetLogin()
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies["UserState"];
            return cookie == null ? null : GetUserByUserID(DataConverter.CLng(cookie["UserID"]));
        }

        /// <summary>
        /// 会员信息，没有该会员时为 null
        /// </summary>
        public M_UserInfo GetUserByUserID(int userID)
        {
            DataTable dt = SqlHelper.ExecuteTable("SELECT * FROM ZL_User WHERE UserID=@p0", userID);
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
            return GetUserByUserID(userid);
        }
    }
}
