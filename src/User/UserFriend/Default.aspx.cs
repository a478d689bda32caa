/*
 * Shows the logged-in user's friends as a paged list next to their friend groups, and handles
 * moving, deleting and searching friends. Page_Load checks the login, applies a group move passed
 * in the query string, then calls GetInit. GetInit creates two starting groups for a user who has
 * none, then binds the group grid and the friend list. Every friend listing goes through
 * GetUserFriend, whether it is the first load, a group filter, a search or a refresh after a
 * delete. GetUserFriend pages the list twelve at a time and rebuilds the page links and the page
 * drop-down. ShowDivStr builds the HTML menu of groups a friend can be moved to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Components;
using EvreTix.Model;
using System.Data;

public partial class User_UserFriend_Default : System.Web.UI.Page
{

    /// <summary>
    /// ubll handles login and user lookups, and ufbll handles friend and friend group records; both
    /// are created with each page instance.
    /// </summary>
    B_User ubll = new B_User();
    B_UserFriend ufbll = new B_UserFriend();

    protected void Page_Load(object sender, EventArgs e)
    {
        ubll.CheckIsLogin();
        if (!IsPostBack)
        {
            // A move request carries curid, the friend record ID, and ToGroup, the target group
            // ID; the record is saved only when its owner matches the cookie user ID, otherwise
            // nothing is written.
            if (Request.QueryString["ToGroup"] != null)
            {
                M_UserFriendTable m_ufTable = ufbll.GetUserFriendByID(Convert.ToInt32(Request.QueryString["curid"]));
                m_ufTable.GroupID = Convert.ToInt32(Request.QueryString["ToGroup"]);
                if (m_ufTable.UserID == uid)
                    ufbll.UpdateUserFriend(m_ufTable);
            }

            GetInit();

        }
    }

    /// <summary>
    /// 获得当前登陆的用户ID号
    /// </summary>	
    private int uid
    {
        get
        {
            // Reads the UserID value of the UserState cookie and returns 0 when that value is
            // absent.
            if (System.Web.HttpContext.Current.Request.Cookies["UserState"]["UserID"] != null)
            {
                return int.Parse(System.Web.HttpContext.Current.Request.Cookies["UserState"]["UserID"]);
            }
            else
            {
                return 0;
            }
        }
    }

    private void GetInit()
    {
        M_UserInfo mu = ubll.GetLogin();
        LblSiteName.Text = SiteConfig.SiteInfo.SiteName;

        List<M_UserFriendGroup> list = ufbll.GetUserFriendGroupByUserID(mu.UserID, 1);
        
        // With no groups yet, a blacklist group with OrderID 99 and a default group with OrderID 1
        // are inserted from one reused model object, then GetInit runs again so the second pass
        // finds the groups and binds them.
        if (list.Count < 1)
        {
            M_UserFriendGroup mufgModel = new M_UserFriendGroup();
            mufgModel.UserID = mu.UserID;
            mufgModel.GroupName = "黑名单";
            mufgModel.BlackGroup =EBlackGroupType.Ture;
            mufgModel.OrderID = 99;
            ufbll.InsertUserFriendGroup(mufgModel);
            
            mufgModel.UserID = mu.UserID;
            mufgModel.GroupName = "默认分组";
            mufgModel.BlackGroup = EBlackGroupType.Fasle;
            mufgModel.OrderID = 1;
            ufbll.InsertUserFriendGroup(mufgModel);
            GetInit();
        }
        else
        {
            gvGroup.DataSource = list;
            gvGroup.DataBind();

            // The first listing passes group 0, while lbtnGroup_Click passes the clicked row's
            // group key instead.
            List<M_UserFriendTable> listfriend = ufbll.GetUserFriendByUserID(mu.UserID, 1, 0, 0);
            GetUserFriend(listfriend);
        }
    }

    private void GetUserFriend(List<M_UserFriendTable> list)
    {
        // A posted drop-down value takes priority over the CurrentPage query value;
        // Convert.ToInt32 turns a missing value into 0, which the check below raises to 1, so the
        // first-page link with Currentpage=0 also shows page 1.
        int currentPage;
        if (Request.Form["DropDownList1"] != null)
        {
            currentPage = Convert.ToInt32(Request.Form["DropDownList1"]);
        }
        else
        {
            currentPage = Convert.ToInt32(Request.QueryString["CurrentPage"]);
        }

        if (currentPage <= 0)
            currentPage = 1;

        PagedDataSource pds = new PagedDataSource();
        pds.DataSource = list;
        pds.AllowPaging = true;

        pds.PageSize = 12;
        pds.CurrentPageIndex = currentPage - 1;
        DataList1.DataSource = pds;
        DataList1.DataBind();
        Allnum.Text = list.Count.ToString();
        // Example: 30 friends at 12 per page give PageCount 3; on page 3, nextPage stays 3 and
        // Downpage is disabled, while prevPage is 2 and Nextpage, which carries the previous-page
        // link, stays enabled.
        int pageCount = pds.PageCount;
        int prevPage = currentPage - 1;
        int nextPage = currentPage + 1;
        if (pageCount <= currentPage)
        {
            nextPage = pageCount;
            Downpage.Enabled = false;
        }
        else
            Downpage.Enabled = true;
        if (prevPage <= 0)
        {
            prevPage = 0;
            Nextpage.Enabled = false;
        }
        else
            Nextpage.Enabled = true;
        Toppage.Text = "<a href=?Currentpage=0>首页</a>";
        Nextpage.Text = "<a href=?Currentpage=" + prevPage.ToString() + ">上一页</a>";
        Downpage.Text = "<a href=?Currentpage=" + nextPage.ToString() + ">下一页</a>";
        Endpage.Text = "<a href=?Currentpage=" + pageCount.ToString() + ">尾页</a>";
        Nowpage.Text = currentPage.ToString();
        PageSize.Text = pageCount.ToString();
        pagess.Text = pds.PageSize.ToString();

        DropDownList1.Items.Clear();

        // The drop-down lists pages 1 through pageCount; changing it redirects through
        // DropDownList1_SelectedIndexChanged, and the posted value is read back at the top of this
        // method.
        for (int i = 1; i <= pageCount; i++)
        {
            DropDownList1.Items.Add(i.ToString());
        }
    }

    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Response.Redirect("?Currentpage=" + DropDownList1.Text);
    }
    /// <summary>
    /// 查看列表中的数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void lbtnGroup_Click(object sender, EventArgs e)
    {
        LinkButton btn = sender as LinkButton;
        // The LinkButton sits in a cell whose parent is the GridViewRow, so two Parent steps reach
        // the row, and its index selects the group key.
        GridViewRow gvr = btn.Parent.Parent as GridViewRow;
        int gid = int.Parse(gvGroup.DataKeys[gvr.RowIndex].Value.ToString());
        List<M_UserFriendTable> listfriend = ufbll.GetUserFriendByUserID(uid, 1, gid, 0);
        GetUserFriend(listfriend);
    }
    /// <summary>
    /// 获得用户昵称
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    protected string GetName(string id)
    {
        M_UserInfo uinfo = ubll.GetUserByUserID(int.Parse(id));
        return uinfo.UserName;
    }
    /// <summary>
    /// 获得用户头像
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    protected string GetPic(string id)
    {
        M_UserInfo uinfo = ubll.GetUserBaseByuserid(int.Parse(id));
        return uinfo.UserFace;
    }

    /// <summary>
    /// 删除当前好友
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        LinkButton btn = sender as LinkButton;
        DataListItem item = btn.Parent as DataListItem;
        // The DataList item's key is the friend record ID passed to DelUserFriend; the full list
        // is then reloaded with group 0.
        int id = int.Parse(DataList1.DataKeys[item.ItemIndex].ToString());
        ufbll.DelUserFriend(id);
        List<M_UserFriendTable> listfriend = ufbll.GetUserFriendByUserID(uid, 1, 0, 0);
        GetUserFriend(listfriend);
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Search results replace the listing through the same paging path, and the box is cleared
        // for the next search.
        GetUserFriend(ufbll.GetMyFriendList(TextBox1.Text, uid));
        TextBox1.Text = "";
    }


    protected string ShowDivStr(string uid, string curid)
    {
        M_UserFriendTable m_ufTable = ufbll.GetUserFriendByID(Convert.ToInt32(curid));
        string divStr = "<div class=title>从<font color=red>" + HttpUtility.HtmlEncode(m_ufTable.GroupName) + "</font>移入</div>";

        // Every group of the user is listed except the friend's current one; names are
        // HTML-encoded, and each entry's onclick passes the record ID and the target group ID to
        // the client-side SpanClick.
        DataTable dt = ufbll.GetGroup(Convert.ToInt32(uid));

        if (dt != null && dt.Rows.Count > 0)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["ID"].ToString() != m_ufTable.GroupID.ToString())
                {
                    divStr = divStr + "<div class=menuitems><span style=padding-left:20px;cursor:hand; onclick=SpanClick(" + curid + "," + dt.Rows[i]["ID"] + ")>" + HttpUtility.HtmlEncode(dt.Rows[i]["GroupName"].ToString()) + "</span></div>";
                }
            }
        }
        return divStr;
    }


}
