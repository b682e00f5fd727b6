#!/usr/bin/env bash
# Builds the site if needed, makes missing database files from their seeds, starts the stand-ins (mail server,
# SQL Server stand-in on port ASPXOS_PORT+3000 with its databases in ASPXOS_RUN/sqlserver) and the host (nginx in front of fastcgi-mono-server4, both on 127.0.0.1), and prints the URL.
#   ASPXOS_PORT  web port (default 8080)      ASPXOS_ROOT  site root (default ./web)
#   ASPXOS_RUN   folder for logs, pids, config (default ./.run/site)
# Stop with ./stop.sh (same ASPXOS_RUN).
set -e
cd "$(dirname "$0")"
HERE=$PWD
PORT=${ASPXOS_PORT:-8080}
ROOT=$(readlink -f "${ASPXOS_ROOT:-web}")
RUN=$(mkdir -p "${ASPXOS_RUN:-.run/site}" && readlink -f "${ASPXOS_RUN:-.run/site}")
FCGI=$((PORT + 1000)); SMTP=$((PORT + 2000)); MSSQL=$((PORT + 3000))
export MONO_IOMAP=all

if [ ! -f web/bin/AspxOS.dll ] || [ -n "$(find src stubs AspxOS.csproj -newer web/bin/AspxOS.dll -print -quit)" ]; then
  dotnet build AspxOS.csproj -nologo -v q -c Release >"$RUN/build.log" || { cat "$RUN/build.log"; exit 1; }
fi
if [ ! -f stubs/SqlServer/bin/Debug/net48/SqlServer.exe ] || [ -n "$(find stubs/SqlServer stubs/Jet/SqlLite.cs -name '*.cs*' -newer stubs/SqlServer/bin/Debug/net48/SqlServer.exe -print -quit)" ]; then
  dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q >"$RUN/build-sqlserver.log" || { cat "$RUN/build-sqlserver.log"; exit 1; }
fi
[ "$ROOT" = "$HERE/web" ] || { mkdir -p "$ROOT/bin" && cp -r web/bin/. "$ROOT/bin/"; }
for seed in "$ROOT"/Data/*.sql; do
  db="${seed%.sql}"; db="$(dirname "$db")/#$(basename "$db").MDB"
  [ -f "$db" ] || { sqlite3 "$db" < "$seed"
    # the site's own database: send its mail (setting 9_2 server,account,password,suffix,component) to the mail server below
    [ "$(basename "$db")" != "#AspxOS.MDB" ] || sqlite3 "$db" "insert into P_QZ_S1(S1_1,S1_2) values('9_2','127.0.0.1:$SMTP,web,,@aspxos.local,W')"; }
done

"$HERE/stop.sh" >/dev/null 2>&1 || true
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:$SMTP -c aiosmtpd.handlers.Mailbox "$RUN/mail" >"$RUN/smtp.log" 2>&1 &
echo $! >"$RUN/smtp.pid"
# SQL Server stand-in: setting I1 = 127.0.0.1,$MSSQL points the site at it (database I4 = <name>.db in $RUN/sqlserver)
mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe $MSSQL "$RUN/sqlserver" >"$RUN/sqlserver.log" 2>&1 &
echo $! >"$RUN/sqlserver.pid"
fastcgi-mono-server4 --applications=/:"$ROOT" --socket=tcp:127.0.0.1:$FCGI --printlog >"$RUN/mono.log" 2>&1 &
echo $! >"$RUN/mono.pid"

# the code links the same pages and folders in several letter cases: send each spelling to the file
{
  for f in "$ROOT"/*.aspx; do b=$(basename "$f"); echo "    rewrite \"(?i)^/${b//./\\.}\$\" /$b last;"; done
  for d in "$ROOT"/*/; do b=$(basename "$d"); echo "    rewrite \"(?i)^/$b/(.*)\$\" /$b/\$1 last;"; done
} >"$RUN/rewrite.conf"
cat >"$RUN/nginx.conf" <<CONF
daemon off; pid $RUN/nginx.pid; error_log $RUN/nginx.err;
events {}
http {
  include /etc/nginx/mime.types; access_log $RUN/access.log; client_max_body_size 20m;
  client_body_temp_path $RUN/tmp; fastcgi_temp_path $RUN/tmp; proxy_temp_path $RUN/tmp;
  server {
    listen 127.0.0.1:$PORT; root $ROOT; index index.aspx;
    include $RUN/rewrite.conf;
    # system avatars face/10001..11450.gif: the blank face/10000.gif stands for any that is missing
    location ~ ^/face/[0-9]+\\.gif\$ { try_files \$uri /face/10000.gif; }
    location ~ \.(aspx|asmx|ashx)\$ {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FCGI;
    }
  }
}
CONF
mkdir -p "$RUN/tmp"
nginx -c "$RUN/nginx.conf" >"$RUN/nginx.out" 2>&1 &
echo $! >"$RUN/nginx.pid.sh"
for i in $(seq 1 60); do
  curl -sf -o /dev/null "http://127.0.0.1:$PORT/temp.aspx" && break; sleep 1
done
echo "SQL Server stand-in: 127.0.0.1,$MSSQL (setting I1)"
echo "http://127.0.0.1:$PORT/index.aspx"
