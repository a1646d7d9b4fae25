#!/usr/bin/env bash
# Builds the whole solution, starts the server stand-in with Azurite, and runs every test.
set -eu
cd "$(dirname "$0")"
export BRINENOR_SERVER_URL=${BRINENOR_SERVER_URL:-http://127.0.0.1:5199/}
export BRINENOR_OUTBOX=$(mktemp -d)
# The server stand-in's test-only controls (an app store receipt marked paid, Facebook media).
export BRINENOR_TEST_HOOKS=1
dotnet build BRINENOR.sln -nologo -v q
(cd stubs && [ -x node_modules/.bin/azurite-blob ] || npm ci --no-audit --no-fund --silent)
setsid stubs/start.sh > "$BRINENOR_OUTBOX/../brinenor-server.log" 2>&1 &
server=$!
# Azurite may hang in its graceful close: what is left after two seconds is killed.
trap 'kill -- -$server 2> /dev/null; sleep 2; kill -9 -- -$server 2> /dev/null || true' EXIT
for i in $(seq 240); do
  curl -sf "${BRINENOR_SERVER_URL}api/Configuration" > /dev/null && break
  kill -0 $server 2> /dev/null && [ "$i" -lt 240 ] || { cat "$BRINENOR_OUTBOX/../brinenor-server.log"; exit 1; }
  sleep 0.5
done
status=0
dotnet test BRINENOR.sln --no-build -nologo > /tmp/brinenor-test.log 2>&1 || status=$?
cat /tmp/brinenor-test.log
grep -oE '(Passed|Failed): +[0-9]+' /tmp/brinenor-test.log | awk '{n[$1]+=$2} END {print n["Passed:"]+0 " passed, " n["Failed:"]+0 " failed"}'
dotnet run --no-build --project examples/DalExample || status=$?
dotnet run --no-build --project examples/DroidExample || status=$?
exit "$status"
