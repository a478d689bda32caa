namespace EvreTix.Model
{
    /// <summary>
    /// 好友：UserID 把 FriendID 放在分组 GroupID 中
    /// </summary>
    public class M_UserFriendTable
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        /// <summary>
        /// FriendID is another member's UserID; GetFriends takes UserName from that member's row.
        /// </summary>
        public int FriendID { get; set; }
        public int GroupID { get; set; }
        /// <summary>所在分组的名称</summary>
        public string GroupName { get; set; }
        /// <summary>好友的用户名</summary>
        public string UserName { get; set; }
    }
}
