-- 会员、好友分组、好友。start.sh 在 App_Data/site.db 不存在时用本文件建库。
CREATE TABLE ZL_User (UserID INTEGER PRIMARY KEY, UserName TEXT, TrueName TEXT, UserFace TEXT);
-- BlackGroup: Ture 为黑名单, Fasle 为普通分组
CREATE TABLE ZL_UserFriendGroup (ID INTEGER PRIMARY KEY, UserID INTEGER, GroupName TEXT, BlackGroup TEXT, OrderID INTEGER);
-- UserID 把 FriendID 放在分组 GroupID 中; IsFriend 1: 互为好友; IsAttention 1: UserID 关注 FriendID
CREATE TABLE ZL_UserFriendTable (ID INTEGER PRIMARY KEY, UserID INTEGER, FriendID INTEGER, GroupID INTEGER, IsFriend INTEGER DEFAULT 0, IsAttention INTEGER DEFAULT 0);
