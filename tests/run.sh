#!/bin/bash
# Serves a copy of the site with start.sh, on free ports and a database of its own rows,
# and uses the pages over HTTP as a signed-in user would. Ends with "N passed, N failed".
root=$(cd "$(dirname "$0")/.." && pwd)
tmp=$(mktemp -d)
cp -r "$root/src" "$root/stubs" "$root/start.sh" "$root/nginx.conf" "$tmp/"
db=$tmp/src/App_Data/site.db
rm -f "$db"
sqlite3 "$db" < "$tmp/src/App_Data/schema.sql"
sqlite3 "$db" <<'EOF'
INSERT INTO ZL_User VALUES (1,'me','Me Myself','/face/1.gif'), (2,'anna','Anna A','/face/2.gif'), (3,'joanne','Joanne J','/face/3.gif'), (4,'bob','Bob B','/face/4.gif');
WITH RECURSIVE n(i) AS (SELECT 5 UNION ALL SELECT i+1 FROM n WHERE i<15) INSERT INTO ZL_User SELECT i, 'user'||i, 'True '||i, '/face/'||i||'.gif' FROM n;
-- user 15: groups 1..3 (a name with markup); user 1: none yet, 13 friends (2..14) in the second group (5, 默认分组) that its first visit makes
INSERT INTO ZL_UserFriendTable (UserID, FriendID, GroupID, IsFriend) SELECT 1, UserID, 5, 1 FROM ZL_User WHERE UserID BETWEEN 2 AND 14;
-- user 15 follows 2..14 (rows 14..26; 2..4 are friends too, bob in 同学) and has friend 1, not followed
INSERT INTO ZL_UserFriendGroup VALUES (1,15,'<b>老友</b>','Fasle',1), (2,15,'同学','Fasle',2), (3,15,'黑名单','Ture',99);
INSERT INTO ZL_UserFriendTable (UserID, FriendID, GroupID, IsFriend, IsAttention) SELECT 15, UserID, CASE UserID WHEN 4 THEN 2 ELSE 1 END, UserID < 5, 1 FROM ZL_User WHERE UserID BETWEEN 2 AND 14;
INSERT INTO ZL_UserFriendTable (UserID, FriendID, GroupID, IsFriend) VALUES (15, 1, 1, 1);
EOF
free_port() { local p; while p=$((20000 + RANDOM % 20000)); (echo > /dev/tcp/127.0.0.1/$p) 2>/dev/null; do :; done; echo $p; }
port=$(free_port)
"$tmp/start.sh" "$port" "$(free_port)" > "$tmp/site.log" 2>&1 &
pid=$!
trap 'kill $pid; wait $pid; rm -rf "$tmp"' EXIT
url=http://127.0.0.1:$port/User/UserFriend
for i in $(seq 90); do [ "$(curl -s -o /dev/null -w '%{http_code}' "$url/Default.aspx")" = 302 ] && break; sleep 1; done
for user in 1 15; do curl -s -o /dev/null -c "$tmp/jar$user" "http://127.0.0.1:$port/User/Login.aspx?UserID=$user"; done

passed=0 failed=0
check() { if "$@"; then passed=$((passed + 1)); echo "ok   $1"; else failed=$((failed + 1)); echo "FAIL $1"; fi; }
get() { curl -s -b "$tmp/jar$1" "$url/$2"; }   # user (signed in by the stand-in), page
has() { grep -q "$2" <<< "$1"; }
count() { grep -c "$2" <<< "$1"; }
sql() { sqlite3 "$db" "$1"; }
post() {   # user, page, the page's html (for its state), then the form's name=value fields
    local user=$1 page=$2 html=$3 f args=(); shift 3
    for f in __VIEWSTATE __EVENTVALIDATION; do args+=(--data-urlencode "$f=$(sed -n "s/.*id=\"$f\" value=\"\([^\"]*\)\".*/\1/p" <<< "$html")"); done
    for f; do args+=(--data-urlencode "$f"); done
    curl -sL -b "$tmp/jar$user" "${args[@]}" "$url/$page"
}
click() {   # user, page, the page's html, the text of the link to click: posts back as __doPostBack does
    post "$1" "$2" "$3" "__EVENTTARGET=$(sed -n "s/.*__doPostBack(&#39;\([^&]*\)&#39;,&#39;&#39;)\">$4<.*/\1/p" <<< "$3" | head -1)" DropDownList1=1 "${@:5}"
}

redirect_when_not_signed_in() {
    curl -s -o /dev/null -w '%{redirect_url}' "$url/Default.aspx" | grep -q '/User/Login.aspx?ReturnUrl=%2fUser%2fUserFriend%2fDefault.aspx$' &&
        curl -s -o /dev/null -w '%{redirect_url}' -b UserState=UserID=1 "$url/Default.aspx" | grep -q '/User/Login.aspx?'   # unsigned cookie
}
first_visit_makes_two_groups() {
    local p=$(get 1 Default.aspx)
    has "$p" 'LblSiteName">EvreTix<' && [ "$(grep -o '>默认分组</a>\|>黑名单</a>' <<< "$p" | tr -d '\n')" = '>默认分组</a>>黑名单</a>' ] &&
        [ "$(sql 'SELECT GroupName, BlackGroup, OrderID FROM ZL_UserFriendGroup WHERE UserID=1 ORDER BY ID' | tr '\n' ' ')" = '黑名单|Ture|99 默认分组|Fasle|1 ' ]
}
friends_listed_with_names_faces_and_pages() {
    local p=$(get 1 Default.aspx) p2=$(get 1 'Default.aspx?Currentpage=2')
    [ "$(count "$p" "^<img src='/face/")" = 12 ] && has "$p" "^<img src='/face/2.gif'" && has "$p" '^anna$' &&
        has "$p" 'Allnum">13<' && has "$p" 'Nowpage">1<' && has "$p" 'PageSize">2<' &&
        [ "$(count "$p2" "^<img src='/face/")" = 1 ] && has "$p2" '^user14$' && has "$p2" 'Nowpage">2<'
}
page_drop_down() {
    local r=$(post 1 Default.aspx "$(get 1 Default.aspx)" __EVENTTARGET=DropDownList1 DropDownList1=2)
    has "$r" 'Nowpage">2<' && has "$r" '^user14$'
}
search_by_part_of_name() {
    local p=$(get 1 Default.aspx) r e
    r=$(post 1 Default.aspx "$p" Button1=搜索好友 TextBox1=an DropDownList1=1)
    e=$(post 1 Default.aspx "$p" Button1=搜索好友 TextBox1= DropDownList1=1)
    has "$r" '^anna$' && has "$r" '^joanne$' && ! has "$r" '^bob$' && has "$r" 'Allnum">2<' && has "$e" 'Allnum">13<'
}
move_to_other_group() {
    local r=$(get 1 'Default.aspx?ToGroup=4&curid=1') p=$(get 15 Default.aspx)
    get 1 'Default.aspx?ToGroup=4&curid=14' > /dev/null
    grep -A2 '^anna$' <<< "$r" | grep -q 'red>黑名单<' && [ "$(sql 'SELECT GroupID FROM ZL_UserFriendTable WHERE ID=1')" = 4 ] &&
        [ "$(sql 'SELECT GroupID FROM ZL_UserFriendTable WHERE ID=14')" = 1 ] &&   # user 15's row stays
        has "$p" '>&lt;b&gt;老友&lt;/b&gt;</a>' && has "$p" 'red>&lt;b&gt;老友' && ! has "$p" '<b>老友'
}
group_filter() {
    local r=$(click 1 Default.aspx "$(get 1 Default.aspx)" 黑名单)
    has "$r" 'Allnum">1<' && has "$r" '^anna$'
}
delete_friend() {
    local r=$(click 1 Default.aspx "$(get 1 Default.aspx)" 删除)
    ! has "$r" '^anna$' && has "$r" 'Allnum">12<' && [ "$(sql 'SELECT count(*) FROM ZL_UserFriendTable WHERE ID=1')" = 0 ]
}
followed_listed_by_true_name() {
    local p=$(get 15 FriendMyAttend.aspx)
    has "$p" 'LblSiteName">EvreTix<' && has "$p" '>同学</a>' && has "$p" 'Allnum">13<' && [ "$(count "$p" "^<img src='/face/")" = 12 ] &&
        has "$p" "^<img src='/face/2.gif'" && has "$p" '^Anna A$' && ! has "$p" '^anna$'
}
followed_page_drop_down() {
    local r=$(post 15 FriendMyAttend.aspx "$(get 15 FriendMyAttend.aspx)" __EVENTTARGET=DropDownList1 DropDownList1=2)
    has "$r" 'Nowpage">2<' && [ "$(count "$r" "^<img src='/face/")" = 1 ] && has "$r" '^True 14$'
}
followed_group_filter() {
    local p=$(get 15 FriendMyAttend.aspx) r h
    r=$(click 15 FriendMyAttend.aspx "$p" 同学)
    h=$(click 15 FriendMyAttend.aspx "$p" 同学 HiddenUserID=1)   # the signed-in user's list, whatever the field says
    has "$r" 'Allnum">1<' && has "$r" '^Bob B$' && has "$h" 'Allnum">1<' && has "$h" '^Bob B$'
}
followed_search_by_exact_user_name() {
    local p=$(get 15 FriendMyAttend.aspx) r n
    r=$(post 15 FriendMyAttend.aspx "$p" btnSearch=搜索 FriendName=joanne DropDownList1=1)
    n=$(post 15 FriendMyAttend.aspx "$p" btnSearch=搜索 FriendName=jo DropDownList1=1)
    has "$r" 'Allnum">1<' && has "$r" '^Joanne J$' && has "$n" 'Allnum">13<' && has "$n" '^Anna A$'
}
followed_delete() {
    local r=$(click 15 FriendMyAttend.aspx "$(get 15 FriendMyAttend.aspx)" 删除)
    ! has "$r" '^Anna A$' && has "$r" 'Allnum">12<' && [ "$(sql 'SELECT count(*) FROM ZL_UserFriendTable WHERE ID=14')" = 0 ]
}

check redirect_when_not_signed_in
check first_visit_makes_two_groups
check friends_listed_with_names_faces_and_pages
check page_drop_down
check search_by_part_of_name
check move_to_other_group
check group_filter
check delete_friend
check followed_listed_by_true_name
check followed_page_drop_down
check followed_group_filter
check followed_search_by_exact_user_name
check followed_delete
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
