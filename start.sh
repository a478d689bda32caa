#!/bin/bash
# Serves the site on http://127.0.0.1:${1:-8080}/ : nginx in front of fastcgi-mono-server4 on port ${2:-9000}.
# Creates src/App_Data/site.db from the schema when it is missing. Ctrl-C (or TERM) stops both.
cd "$(dirname "$0")"
[ -f src/App_Data/site.db ] || sqlite3 src/App_Data/site.db < src/App_Data/schema.sql
mkdir -p run
ln -sfn ../stubs src/stubs   # the sign-in stand-in runs in the site's application, to sign with its key
sed "s/8080/${1:-8080}/; s/9000/${2:-9000}/" nginx.conf > run/nginx.conf
fastcgi-mono-server4 /applications=/:src /socket=tcp:127.0.0.1:${2:-9000} &
mono=$!
nginx -p "$PWD/" -c run/nginx.conf -g 'daemon off;' &
trap "kill $mono $! 2>/dev/null" EXIT INT TERM
wait
