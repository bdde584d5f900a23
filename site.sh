#!/usr/bin/env bash
# Builds the site and serves it at http://127.0.0.1:$PORT/ (8080 unless set):
# fastcgi-mono-server4 runs src/ as "/", behind nginx.
#   bash site.sh        build and serve until Ctrl-C
#   bash site.sh test   build, serve on a fresh database, run the tests, stop
set -e
cd "$(dirname "$0")"
ROOT=$PWD RUN=$PWD/.run PORT=${PORT:-8080}
dotnet build src/Welririx.csproj -nologo -v q
mkdir -p "$RUN" && rm -f "$RUN/fastcgi.sock"
sed "s|@RUN@|$RUN|g; s|@SRC@|$ROOT/src|; s|@PORT@|$PORT|" nginx.conf > "$RUN/nginx.conf"
if [ "$1" = test ]; then rm -f src/App_Data/Welririx.db; fi
fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=unix:"$RUN/fastcgi.sock" > "$RUN/fastcgi.log" 2>&1 &
FASTCGI=$!
nginx -c "$RUN/nginx.conf" &
NGINX=$!
trap 'kill $FASTCGI $NGINX 2>/dev/null' EXIT
for i in $(seq 60); do [ -S "$RUN/fastcgi.sock" ] && break; sleep 0.5; done
echo "Custom Variables Manager: http://127.0.0.1:$PORT/"
if [ "$1" = test ]; then
	SITE_URL=http://127.0.0.1:$PORT/ dotnet test tests/Welririx.Tests.csproj -nologo
else
	wait
fi
