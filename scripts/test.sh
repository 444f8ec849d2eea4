#!/bin/bash
# The test command: builds the solution, starts the site (scripts/start.sh: the SQL Server and game-platform
# stand-ins, fastcgi-mono-server4 and nginx) on a fresh database, runs the xunit tests under Mono, stops the site,
# and ends with the line "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
mkdir -p run
dotnet build Casino.slnx -nologo -v q > run/build.log 2>&1 || { cat run/build.log; echo "0 passed, 1 failed"; exit 1; }
bash scripts/start.sh > run/start.log 2>&1 &
site=$!
for i in $(seq 1 300); do
  code=$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/admin/login.aspx)
  [ "$code" = 200 ] && break
  kill -0 $site 2>/dev/null || break
  sleep 1
done
[ "$code" = 200 ] || { echo "the site did not start:"; tail -n 40 run/start.log; }
export MONO_IOMAP=all
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/Casino.Tests/bin/Debug/net48/Casino.Tests.dll -noshadow -parallel none 2>&1 | tee run/tests.log
kill -TERM $site 2>/dev/null; wait $site 2>/dev/null
summary=$(grep -E 'Total: [0-9]+' run/tests.log | tail -n 1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary"); total=${total:-0}
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary"); failed=${failed:-1}
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary"); errors=${errors:-0}
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary"); skipped=${skipped:-0}
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$failed" = 0 ] && [ "$total" -gt 0 ]
