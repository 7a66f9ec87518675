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
# The program's settings on the tests' ports, with NUnit's runtime settings; Mono reads some
# settings from the entry program's config, so nunit-console.exe.config is the same file.
sed -e 's/14330/14331/' -e 's/8202/8203/' -e 's|</configuration>|<runtime><legacyUnhandledExceptionPolicy enabled="1" /></runtime></configuration>|' \
    bin/CallerServer.exe.config > "$app/CallerServer.exe.config"
cd "$app"
ln -sf CallerServer.exe.config nunit-console.exe.config
rm -f TestResult.xml
set +e
PATH="$top/stubs:$PATH" MONO_IOMAP=all xvfb-run -a -s "-screen 0 1024x768x24" mono nunit-console.exe CallerServer.Tests.dll -domain:None -nologo -labels "$@"
rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as E
r = E.parse('TestResult.xml').getroot()
total, bad = int(r.get('total')), int(r.get('errors')) + int(r.get('failures'))
print(f"{total - bad} passed, {bad} failed")
PY
[ $? -eq 0 ] || { echo "the test run ended early"; rc=1; }
exit $rc
