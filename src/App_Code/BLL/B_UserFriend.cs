/*
 * Reads and writes friend groups (ZL_UserFriendGroup) and friend records (ZL_UserFriendTable)
 * through SqlHelper. Every friend query goes through GetFriends, which appends the caller's WHERE
 * clause to FriendSql and maps each row to M_UserFriendTable. Callers' positional @p0, @p1
 * placeholders must therefore follow the order of the arguments they pass.
 * GetUserFriendGroupByUserID builds group models from GetGroup's rows, parsing the stored
 * BlackGroup text back into the enum that InsertUserFriendGroup writes with ToString.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 好友与好友分组
    /// </summary>
    public class B_UserFriend
    {
        /// <summary>
        /// The LEFT JOINs keep a friend row whose group or member row is missing; GroupName and
        /// UserName then arrive as DBNull, which ToString turns into an empty string.
        /// </summary>
        private const string FriendSql = "SELECT f.*, g.GroupName, u.UserName FROM ZL_UserFriendTable f LEFT JOIN ZL_UserFriendGroup g ON g.ID=f.GroupID LEFT JOIN ZL_User u ON u.UserID=f.FriendID WHERE ";

        /// <summary>
        /// 会员的分组（ID、GroupName 等列），按 OrderID 排序
        /// </summary>
        public DataTable GetGroup(int userID)
        {
            return SqlHelper.ExecuteTable("SELECT * FROM ZL_UserFriendGroup WHERE UserID=@p0 ORDER BY OrderID", userID);
        }

        /// <summary>
        /// 会员的分组；type 1：全部分组，含黑名单
        /// </summary>
        public List<M_UserFriendGroup> GetUserFriendGroupByUserID(int userID, int type)
        {
            List<M_UserFriendGroup> list = new List<M_UserFriendGroup>();
            foreach (DataRow dr in GetGroup(userID).Rows)
            {
                M_UserFriendGroup model = new M_UserFriendGroup();
                model.ID = Convert.ToInt32(dr["ID"]);
                model.UserID = Convert.ToInt32(dr["UserID"]);
                model.GroupName = dr["GroupName"].ToString();
                // Enum.Parse accepts a member name or a numeric string; any other stored value
                // throws.
                model.BlackGroup = (EBlackGroupType)Enum.Parse(typeof(EBlackGroupType), dr["BlackGroup"].ToString());
                model.OrderID = Convert.ToInt32(dr["OrderID"]);
                list.Add(model);
            }
            return list;
        }

        public void InsertUserFriendGroup(M_UserFriendGroup model)
        {
            SqlHelper.ExecuteNonQuery("INSERT INTO ZL_UserFriendGroup (UserID, GroupName, BlackGroup, OrderID) VALUES (@p0, @p1, @p2, @p3)",
                model.UserID, model.GroupName, model.BlackGroup.ToString(), model.OrderID);
        }

        /// <summary>
        /// 会员的好友记录；isFriend、groupID、isAttention 不为 0 时才按其筛选
        /// </summary>
        public List<M_UserFriendTable> GetUserFriendByUserID(int userID, int isFriend, int groupID, int isAttention)
        {
            // A filter is skipped when its argument is 0. For example, isFriend 0, groupID 5 and
            // isAttention 0 return only this member's rows in group 5. Each parameter is used in
            // both halves of its test.
            return GetFriends("f.UserID=@p0 AND (@p1=0 OR f.IsFriend=@p1) AND (@p2=0 OR f.GroupID=@p2) AND (@p3=0 OR f.IsAttention=@p3) ORDER BY f.ID",
                userID, isFriend, groupID, isAttention);
        }

        public M_UserFriendTable GetUserFriendByID(int id)
        {
            // Indexing [0] throws ArgumentOutOfRangeException when no row has this ID.
            return GetFriends("f.ID=@p0", id)[0];
        }

        /// <summary>
        /// 会员的好友中用户名含 name 的
        /// </summary>
        public List<M_UserFriendTable> GetMyFriendList(string name, int userID)
        {
            // instr gives the 1-based position of name within UserName, so >0 means it contains
            // name. A row with no matching member has a NULL UserName, which makes the test NULL
            // and drops that row.
            return GetFriends("f.UserID=@p0 AND f.IsFriend=1 AND instr(u.UserName, @p1)>0 ORDER BY f.ID", userID, name);
        }

        public void UpdateUserFriend(M_UserFriendTable model)
        {
            // Only GroupID is written, which moves the friend to another group; other fields of
            // model are ignored.
            SqlHelper.ExecuteNonQuery("UPDATE ZL_UserFriendTable SET GroupID=@p1 WHERE ID=@p0", model.ID, model.GroupID);
        }

        public void DelUserFriend(int id)
        {
            SqlHelper.ExecuteNonQuery("DELETE FROM ZL_UserFriendTable WHERE ID=@p0", id);
        }

        private List<M_UserFriendTable> GetFriends(string where, params object[] args)
        {
            List<M_UserFriendTable> list = new List<M_UserFriendTable>();
            foreach (DataRow dr in SqlHelper.ExecuteTable(FriendSql + where, args).Rows)
            {
                M_UserFriendTable model = new M_UserFriendTable();
                model.ID = Convert.ToInt32(dr["ID"]);
                model.UserID = Convert.ToInt32(dr["UserID"]);
                model.FriendID = Convert.ToInt32(dr["FriendID"]);
                // Convert.ToInt32 throws on DBNull, so ID, UserID, FriendID and GroupID must be
                // non-null in every row.
                model.GroupID = Convert.ToInt32(dr["GroupID"]);
                model.GroupName = dr["GroupName"].ToString();
                model.UserName = dr["UserName"].ToString();
                list.Add(model);
            }
            return list;
        }
    }
}
