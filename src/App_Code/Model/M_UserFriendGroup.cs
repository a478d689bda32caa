/*
 * Holds one friend group row. BlackGroup marks a blacklist group and is persisted as the enum
 * member's name.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 好友分组
    /// </summary>
    public class M_UserFriendGroup
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public string GroupName { get; set; }
        public EBlackGroupType BlackGroup { get; set; }
        public int OrderID { get; set; }
    }

    /// <summary>
    /// 是否黑名单
    /// </summary>
    public enum EBlackGroupType
    {
        /// <summary>
        /// Stored rows hold these names as text, so renaming a member breaks parsing of existing
        /// data.
        /// </summary>
        Fasle,
        Ture
    }
}
