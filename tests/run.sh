#!/bin/sh
# Builds the program and its tests and runs every test with NUnit under Xvfb. The tests run from
# tests/bin/app, a copy of the program's folder (the program keeps its files beside itself), and
# start their own stand-ins on ports of their own.
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
cd "$top"
xbuild /nologo /v:quiet CallerServer.csproj
xbuild /nologo /v:quiet tests/CallerServer.Tests.csproj
app=tests/bin/app
rm -rf "$app/Log" "$app/RecSounds"
cp bin/CallerServer bin/CallerServer.exe bin/libUser32.so bin/libuser32.so /usr/lib/nunit/nunit-console.exe "$app/"
# The program's settings on the tests' ports; Mono reads some settings from the entry program's
# config, so nunit-console.exe.config is the same file.
sed -e 's/14330/14331/' -e 's/8202/8203/' bin/CallerServer.exe.config > "$app/CallerServer.exe.config"
cd "$app"
ln -sf CallerServer.exe.config nunit-console.exe.config
rm -f TestResult.xml
PATH="$top/stubs:$PATH" MONO_IOMAP=all xvfb-run -a -s "-screen 0 1024x768x24" mono nunit-console.exe CallerServer.Tests.dll -domain:None -nologo -labels "$@" || true
# The result is read from TestResult.xml: the process's exit code also counts what Mono's own
# finalizers throw once the run is over (the forms the tests leave, after X and GDI+ are gone).
exec python3 - <<'PY'
import os, sys
import xml.etree.ElementTree as E
if not os.path.exists('TestResult.xml'):
    sys.exit("the test run ended early")
r = E.parse('TestResult.xml').getroot()
total, bad = int(r.get('total')), int(r.get('errors')) + int(r.get('failures'))
print(f"{total - bad} passed, {bad} failed")
sys.exit(1 if bad else 0)
PY
