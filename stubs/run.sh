#!/bin/sh
# Starts the program as a user runs it, with the stand-ins for what can't be had here: the SQL
# Server stand-in (sqlserver/), the management web service (webservice/, served by webhost/), the
# telephone device fed from bin/line-events.txt, explorer.exe on PATH, and Xvfb when there is no
# display. Arguments go to the program (e.g. -r). Builds the program first when it isn't built.
# bin/CallerServer is the Mono runtime under the program's name (see CallerServer.csproj).
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
cd "$top"
[ -f bin/CallerServer.exe ] || xbuild /nologo /v:quiet CallerServer.csproj
pids=""
trap 'kill $pids 2>/dev/null' EXIT INT TERM
python3 stubs/sqlserver/tds_server.py --port 14330 --db bin/CallerDB.sqlite --schema CallerClient/CallerDB.sql &
pids="$pids $!"
MONO_PATH="$top/bin" mono bin/webhost.exe 8202 stubs/webservice >bin/webhost.log 2>&1 &
pids="$pids $!"
if [ -z "$DISPLAY" ]; then
    Xvfb :77 -screen 0 1024x768x24 >/dev/null 2>&1 &
    pids="$pids $!"
    export DISPLAY=:77
fi
touch bin/line-events.txt
export BRI_FEED="$top/bin/line-events.txt" BRI_LINES="${BRI_LINES:-2}"
export PATH="$top/stubs:$PATH" MONO_IOMAP=all
sleep 2
exec bin/CallerServer bin/CallerServer.exe "$@"
