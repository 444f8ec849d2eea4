#!/usr/bin/env bash
# Starts the admin site and its stand-ins: builds if needed, then runs
#   stubs/SqlServer (SQL Server stand-in, 127.0.0.1:14330, loads db/schema.sql),
#   stubs/GameApi (game platform stand-in, 127.0.0.1:18080),
#   fastcgi-mono-server4 (127.0.0.1:9000) and nginx (127.0.0.1:8080),
# waits until the site answers, prints the login URL and stays in the foreground;
# Ctrl-C (or kill) stops them all.
# Options: --keep  keep the database and game wallets of the last run (default: start fresh)
#          --build always build first
set -u
cd "$(dirname "$0")/.."
REPO=$(pwd)
WEBROOT=$REPO/002_Casinoadmin/src/Casino
RUN=$REPO/run
URL=http://127.0.0.1:8080/admin/login.aspx
SQLDLL=stubs/SqlServer/bin/Release/net10.0/SqlServer.dll
APIDLL=stubs/GameApi/bin/Release/net10.0/GameApi.dll

FRESH=1; BUILD=0
for a in "$@"; do
    case $a in
        --keep) FRESH=0 ;;
        --build) BUILD=1 ;;
        *) echo "usage: $0 [--keep] [--build]" >&2; exit 2 ;;
    esac
done

# build when an output is missing or a source is newer than the last build (stamps run/<name>.built)
mkdir -p "$RUN"
build() {   # name output "build arguments" sources...
    local stamp=$RUN/$1.built out=$2 args=$3; shift 3
    if [ $BUILD = 1 ] || [ ! -f "$out" ] || [ ! -f "$stamp" ] || [ -n "$(find "$@" \( -name bin -o -name obj \) -prune -o \
            \( -name '*.cs' -o -name '*.csproj' -o -name '*.props' -o -name '*.slnx' \) -newer "$stamp" -print -quit)" ]; then
        touch "$stamp.new"
        dotnet build $args || exit 1
        mv "$stamp.new" "$stamp"
    fi
}
build site "$WEBROOT/bin/Casino.dll" Casino.slnx \
    Casino.slnx Directory.Build.props 001_BLL 002_Casinoadmin 003_DAL 004_MODEL stubs/ThoughtWorks.QRCode tests
build sqlserver $SQLDLL "-c Release stubs/SqlServer" stubs/SqlServer
build gameapi $APIDLL "-c Release stubs/GameApi" stubs/GameApi

for p in 14330 18080 9000 8080; do
    if (exec 3<>/dev/tcp/127.0.0.1/$p) 2>/dev/null; then
        echo "port $p is already in use" >&2; exit 1
    fi
done

# folders the site writes to (git-ignored)
mkdir -p "$RUN/logs" "$RUN/temp" "$RUN/gpath/hot/images" \
    "$WEBROOT/hot/images" "$WEBROOT/logs" "$WEBROOT/admin/excel"
rm -f "$RUN/ready"

PIDS=()
stop() {
    local rc=${1:-0}
    trap - INT TERM EXIT
    rm -f "$RUN/ready"
    for pid in "${PIDS[@]}"; do kill "$pid" 2>/dev/null; done
    wait 2>/dev/null
    exit "$rc"
}
trap stop INT TERM EXIT

if [ $FRESH = 1 ]; then
    SQLFRESH=--fresh
    rm -f "$RUN/gameapi.data"
else
    SQLFRESH=
fi
dotnet $SQLDLL --port 14330 --schema db/schema.sql --db "$RUN/casino.db" $SQLFRESH > "$RUN/logs/sqlserver.log" 2>&1 &
PIDS+=($!)
dotnet $APIDLL --port 18080 --data "$RUN/gameapi.data" --key 12345678 > "$RUN/logs/gameapi.log" 2>&1 &
PIDS+=($!)
# Mono's OleDb (the Excel import) throws from a finalizer: the legacy policy keeps that from ending the server
FCGI=/usr/lib/mono/4.5/fastcgi-mono-server4.exe
cp "$FCGI" "$RUN/"
sed 's|</configuration>|<runtime><legacyUnhandledExceptionPolicy enabled="1"/></runtime></configuration>|' "$FCGI.config" > "$RUN/fastcgi-mono-server4.exe.config"
MONO_IOMAP=all mono "$RUN/fastcgi-mono-server4.exe" /applications=/:"$WEBROOT" /socket=tcp:127.0.0.1:9000 > "$RUN/logs/fastcgi.log" 2>&1 &
PIDS+=($!)
nginx -p "$RUN" -c "$REPO/conf/nginx.conf" > "$RUN/logs/nginx.log" 2>&1 &
PIDS+=($!)

# the first request compiles the markup: allow some time
for i in $(seq 1 120); do
    for pid in "${PIDS[@]}"; do
        if ! kill -0 "$pid" 2>/dev/null; then
            echo "a server stopped while starting: see $RUN/logs/" >&2; stop 1
        fi
    done
    code=$(curl -s -o /dev/null -w '%{http_code}' "$URL")
    [ "$code" = 200 ] && break
    sleep 1
done
if [ "$code" != 200 ]; then
    echo "the site did not answer at $URL: see $RUN/logs/" >&2; stop 1
fi
touch "$RUN/ready"
echo "$URL"
wait
